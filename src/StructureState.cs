/// <summary>
/// Life cycle of a structure: Init until set up, PrePlaced for level-definition structures,
/// Placing while the player drags it, Building while construction draws power, then Normal.
/// </summary>
public enum StructureState
{
    Init,
    PrePlaced,
    Placing,
    Building,
    Normal
}
