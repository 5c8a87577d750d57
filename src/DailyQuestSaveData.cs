/*
 * Saved state of one daily quest, made up of its type, issue day and progress, written and read by
 * name through .NET custom serialization.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class DailyQuestSaveData : ISerializable
{
	public DailyQuestType m_Type;
	public long m_DayIssued;
	public int m_Progress;

	public DailyQuestSaveData(SerializationInfo info, StreamingContext context)
	{
		// Resetting first keeps the defaults for any field the stream lacks; entries with unknown
		// names are ignored.
		Reset();
		foreach (SerializationEntry entry in info)
		{
			switch (entry.Name)
			{
				case "m_Type":
					m_Type = (DailyQuestType)((int)entry.Value);
					break;
				case "m_DayIssued":
					m_DayIssued = (long)entry.Value;
					break;
				case "m_Progress":
					m_Progress = (int)entry.Value;
					break;
			}
		}
	}

	public DailyQuestSaveData()
	{
		Reset();
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// The enum is stored with its own type, and the reading constructor unboxes it through
		// int.
		info.AddValue("m_Type", this.m_Type, this.m_Type.GetType());
		info.AddValue("m_DayIssued", this.m_DayIssued, this.m_DayIssued.GetType());
		info.AddValue("m_Progress", this.m_Progress, this.m_Progress.GetType());
	}

	public void Reset()
	{
		this.m_Type = DailyQuestType.None;
		this.m_DayIssued = 0L;
		this.m_Progress = 0;
	}

	/// <summary>
	/// Unlike Reset, Collect and Cancel both leave m_DayIssued unchanged.
	/// </summary>
	public void Collect()
	{
		this.m_Type = DailyQuestType.None;
		this.m_Progress = 0;
	}

	public void Cancel()
	{
		this.m_Type = DailyQuestType.None;
		this.m_Progress = 0;
	}
}
