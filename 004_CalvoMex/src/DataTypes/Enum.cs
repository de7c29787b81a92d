namespace CalvoMex.DataTypes.Enum
{
    // Carriers for the value of any enumeration, by the size and sign of its underlying integer.
    public enum Enum8 : sbyte { }
    public enum UEnum8 : byte { }
    public enum Enum16 : short { }
    public enum UEnum16 : ushort { }
    public enum Enum32 : int { }
    public enum UEnum32 : uint { }
    public enum Enum64 : long { }
    public enum UEnum64 : ulong { }
}
