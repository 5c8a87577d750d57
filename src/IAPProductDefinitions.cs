/*
 * Maps the four gem pack product names to pack indices 1 to 4 and to base gem counts, then adds a
 * sale bonus taken from the server info. SpaceGemGetPackSize resolves the pack index, asks
 * SpaceGemGetCurrentBonusPercent for that pack's percent, and adds the bonus rounded up to the
 * base count.
 */
using UnityEngine;

public static class IAPProductDefinitions
{
	public static int SpaceGemGetNumPacks()
	{
		return 4;
	}
	
	public static int SpaceGemGetPackIndexFromProduct(string productName)
	{
		if (productName == "SpaceGemsPack1")
		{
			return 1;
		}
		else if (productName == "SpaceGemsPack2")
		{
			return 2;
		}
		else if (productName == "SpaceGemsPack3")
		{
			return 3;
		}
		else if (productName == "SpaceGemsPack4")
		{
			return 4;
		}
		// Unknown names give 0, which SpaceGemGetCurrentBonusPercent treats as no bonus.
		return 0;
	}
	
	public static int SpaceGemGetPackSize(string productName)
	{
		// Get the real bonus percent on the current server for this pack
		int packRealBonusPackPercent = SpaceGemGetCurrentBonusPercent(SpaceGemGetPackIndexFromProduct(productName));
		
		// Work out the default content size of the pack
		int defaultContentSize = 0;
		if (productName == "SpaceGemsPack1")
		{
			defaultContentSize = 100;
		}
		else if (productName == "SpaceGemsPack2")
		{
			defaultContentSize = 550;
		}
		else if (productName == "SpaceGemsPack3")
		{
			defaultContentSize = 1200;
		}
		else if (productName == "SpaceGemsPack4")
		{
			defaultContentSize = 2500;
		}
		
		// Add the extra content size if the real bonus is greater than zero
		if (packRealBonusPackPercent > 0)
		{
			float extraContentPercentage = (float)packRealBonusPackPercent * 0.01f;
			// Rounds up, so for Pack2 with a 15 percent bonus, 550 * 0.15 = 82.5 becomes 83,
			// giving 633 gems.
			float extraContentFloat = Mathf.CeilToInt(defaultContentSize * extraContentPercentage) ;
			int extraContent = (int)extraContentFloat;
			defaultContentSize += extraContent;
		}

		return defaultContentSize;
	}
	
	public static int SpaceGemGetCurrentBonusPercent(int packIndex)
	{
		CommsManager.ServerInfoData serverInfo = CommsManager.GetServerInfoData();
		if (serverInfo != null)
		{
			if (packIndex > 0)
			{
				// saleBonus is zero-based while pack indices start at 1, so pack N reads element
				// N-1.
				if (packIndex <= serverInfo.saleBonus.Length)
				{
					// Values outside 0 to 100 are ignored and count as no bonus.
					if (serverInfo.saleBonus[packIndex-1] >= 0 && serverInfo.saleBonus[packIndex-1] <= 100)
					{
						return serverInfo.saleBonus[packIndex-1];
					}
				}
			}
		}
		return 0;
	}
}
