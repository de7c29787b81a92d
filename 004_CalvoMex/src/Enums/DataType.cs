/*
 * Lists the kinds of value and maps them to and from .NET types. The _types array is indexed by
 * the DataType number, so its order must follow the enumeration. ToType indexes the array
 * directly, and the Type overload of TryToDataType searches it. The TypeCode overload maps the
 * built-in type codes instead.
 */
using System;
using CalvoMex.DataTypes.Enum;

namespace CalvoMex.Enums
{
    /// <summary>
    /// The kinds of value a DataTypeValue can hold.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Unknown must stay 0, because it lines up with the null slot of _types, which
        /// TryToDataType treats as not found.
        /// </summary>
        Unknown,
        Boolean,
        Char,
        Int8,
        UInt8,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Int64,
        UInt64,
        Single,
        Double,
        Decimal,
        String,
        DotNET_DateTime,
        DotNET_DateTimeOffset,
        Enum8,
        UEnum8,
        Enum16,
        UEnum16,
        Enum32,
        UEnum32,
        Enum64,
        UEnum64
    }

    public static class DataTypeEnum
    {
        /// <summary>
        /// Entry i is the type of DataType i: for example, Double is 12 and _types[12] is
        /// typeof(double). A new DataType needs an entry at the same place. ToType with a number
        /// past the end throws an index exception.
        /// </summary>
        private static readonly Type[] _types =
        {
            null, typeof(bool), typeof(char), typeof(sbyte), typeof(byte), typeof(short), typeof(ushort),
            typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double),
            typeof(decimal), typeof(string), typeof(DateTime), typeof(DateTimeOffset),
            typeof(Enum8), typeof(UEnum8), typeof(Enum16), typeof(UEnum16),
            typeof(Enum32), typeof(UEnum32), typeof(Enum64), typeof(UEnum64)
        };

        /// <summary>
        /// The .NET type that holds a value of dataType; null for Unknown.
        /// </summary>
        public static Type ToType(DataType dataType) => _types[(int)dataType];

        /// <summary>
        /// Only the types ToType gives map back; other enumerations do not.
        /// </summary>
        public static bool TryToDataType(Type type, out DataType dataType)
        {
            // IndexOf gives -1 for an unlisted type and 0 for null (the Unknown slot), and both
            // are rejected. Any other index is the DataType number itself.
            var index = Array.IndexOf(_types, type);
            dataType = index > 0 ? (DataType)index : DataType.Unknown;
            return index > 0;
        }

        /// <summary>
        /// Empty, Object and DBNull have no DataType.
        /// </summary>
        public static bool TryToDataType(TypeCode typeCode, out DataType dataType)
        {
            // DateTimeOffset and the Enum carriers have no case here, so this overload never
            // returns them. An enum type's TypeCode is that of its underlying integer, so an
            // int-based enum maps to Int32.
            switch (typeCode)
            {
                case TypeCode.Boolean: dataType = DataType.Boolean; break;
                case TypeCode.Char: dataType = DataType.Char; break;
                case TypeCode.SByte: dataType = DataType.Int8; break;
                case TypeCode.Byte: dataType = DataType.UInt8; break;
                case TypeCode.Int16: dataType = DataType.Int16; break;
                case TypeCode.UInt16: dataType = DataType.UInt16; break;
                case TypeCode.Int32: dataType = DataType.Int32; break;
                case TypeCode.UInt32: dataType = DataType.UInt32; break;
                case TypeCode.Int64: dataType = DataType.Int64; break;
                case TypeCode.UInt64: dataType = DataType.UInt64; break;
                case TypeCode.Single: dataType = DataType.Single; break;
                case TypeCode.Double: dataType = DataType.Double; break;
                case TypeCode.Decimal: dataType = DataType.Decimal; break;
                case TypeCode.DateTime: dataType = DataType.DotNET_DateTime; break;
                case TypeCode.String: dataType = DataType.String; break;
                // Empty, Object and DBNull come here, and so does any TypeCode without a case
                // above.
                default: dataType = DataType.Unknown; return false;
            }
            return true;
        }
    }
}
