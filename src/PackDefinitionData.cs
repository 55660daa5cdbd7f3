/// <summary>
/// Declares a fixed set of pack instances as static read-only fields, and lets a string convert
/// implicitly to one of them through the base type's lookup.
/// </summary>
public class PackDefinitionData : TypeSafeEnum 
{
    public static readonly PackDefinitionData DEFAULT_PACK;
    public static readonly PackDefinitionData StrawberryShortcake = new PackDefinitionData();
    public static readonly PackDefinitionData LemonMeringue = new PackDefinitionData();
    public static readonly PackDefinitionData CherryJam = new PackDefinitionData();
    public static readonly PackDefinitionData OrangeBlossom = new PackDefinitionData();
    public static readonly PackDefinitionData BlueberryMuffin = new PackDefinitionData();
    public static readonly PackDefinitionData RaspberryTorte = new PackDefinitionData();
    public static readonly PackDefinitionData PlumPudding = new PackDefinitionData();
    public static readonly PackDefinitionData Easter = new PackDefinitionData();
    public static readonly PackDefinitionData UnlockAll = new PackDefinitionData();

    static PackDefinitionData()
    {
        // Static field initializers run before this body, so DEFAULT_PACK is created after every
        // other pack field.
        DEFAULT_PACK = new PackDefinitionData();
    }

    public static implicit operator PackDefinitionData(string value)
    {
        // The as cast gives null when the lookup result is not a PackDefinitionData.
        return ImplicitOperator(value) as PackDefinitionData;
    }
}
