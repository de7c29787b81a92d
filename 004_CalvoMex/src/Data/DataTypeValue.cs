/*
 * Pairs a boxed value with an Enums.DataType tag derived from the value's runtime type, and
 * converts arbitrary input into such a pair. Both constructors and the Value setter go through
 * DataTypeFromValue, so the tag follows the value; the two-argument constructor can only confirm a
 * requested tag, or adopt it when inference gives Unknown. ConvertToDataType tries several
 * conversion routes in order, passes each result through that constructor as a check, and reports
 * the collected failures together. Equality, hashing, cloning and the enum accessor Get all work
 * from the tag plus the boxed value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using DataTypeValueTuple = System.ValueTuple<CalvoMex.Enums.DataType, object>;

namespace CalvoMex.Data
{
    public struct DataTypeValue : ICloneable, IEquatable<DataTypeValue>
    {
        #region Public Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Enums.DataType _dataType;

        private object _value;

        public Enums.DataType DataType
        {
            get => _dataType;
            private set => _dataType = value;
        }

        public object Value
        {
            get => _value;
            // Assigning re-infers the tag, so a value of another type changes DataType too. _value
            // is stored before inference, so an unsupported type throws NotSupportedException with
            // the new value already in place.
            set
            {
                _value = value;
                DataType = DataTypeFromValue(_value);
            }
        }

        #endregion Public Properties

        #region Public Constructors

        public DataTypeValue(object value)
        {
            _value = value;
            DataType = DataTypeFromValue(value);
        }

        public DataTypeValue(Enums.DataType dataType, object value)
            : this(value)
        {
            // The requested tag is adopted only when inference gives Unknown and the tag maps to
            // exactly the value's runtime type. Any other disagreement between the requested and
            // inferred tag reaches the throw below.
            if (DataType == Enums.DataType.Unknown && Enums.DataTypeEnum.ToType(dataType) == value.GetType())
                DataType = dataType;

            if (dataType != DataType)
                throw new ArgumentException($"Must be representative of {nameof(value)}", nameof(dataType));
        }

        #endregion Public Constructors

        #region Public Methods

        public void Deconstruct(out Enums.DataType dataType, out object value)
        {
            dataType = this.DataType; value = this.Value;
        }

        public override string ToString()
        {
            return Value?.ToString() ?? string.Empty;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Enums are looked up by their own Type first, because Convert.GetTypeCode reports an
        /// enum's underlying integer code, and the enum would otherwise be tagged as that integer.
        /// After that the TypeCode is tried, then the exact runtime Type, and the first match wins.
        /// </summary>
        private static Enums.DataType DataTypeFromValue(object value)
        {
            if (value.GetType().IsEnum && Enums.DataTypeEnum.TryToDataType(value.GetType(), out var type))
            {
                return type;
            }
            else if (Enums.DataTypeEnum.TryToDataType(Convert.GetTypeCode(value), out type))
            {
                return type;
            }
            else if (Enums.DataTypeEnum.TryToDataType(value.GetType(), out type))
            {
                return type;
            }
            else
                throw new NotSupportedException($"{value.GetType()} is not supported for {nameof(DataTypeValue)} objects.");
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Tries, in order: Enum.ToObject for enum targets, then TypeConverter or
        /// Convert.ChangeType, then the temporal special cases below. Every candidate result goes
        /// through the two-argument constructor, and its ArgumentException on a tag mismatch is
        /// caught like any other failure, so the next route is still tried.
        /// </summary>
        public static DataTypeValue ConvertToDataType(object value, Enums.DataType convertType)
        {
            var innerExceptions = new System.Collections.Generic.List<Exception>();

            if (Enums.DataTypeEnum.ToType(convertType).IsEnum)
            {
                try
                {
                    return new DataTypeValue(convertType, Enum.ToObject(Enums.DataTypeEnum.ToType(convertType), value));
                }
                catch (System.Exception ex) { innerExceptions.Add(ex); }
            }
            if (value is IConvertible || value == null)
            {
                try
                {
                    // ToType returning null means there is no target CLR type; the throw is caught
                    // and recorded like the other failures.
                    var convT = Enums.DataTypeEnum.ToType(convertType) ?? throw new ArgumentException($"Cannot convert {nameof(IConvertible)} to {Enums.DataType.Unknown}.", nameof(convertType));
                    var conv = TypeDescriptor.GetConverter(convT);
                    // The target's converter is preferred, with Convert.ChangeType as the
                    // fallback. Example: string "42" to the tag whose type is int: Int32Converter
                    // accepts string and returns 42, and the constructor confirms that int infers
                    // the same tag.
                    if (conv.CanConvertFrom(value?.GetType()))
                        return new DataTypeValue(convertType, conv.ConvertFrom(value));
                    else
                        return new DataTypeValue(convertType, Convert.ChangeType(value, convT));
                }
                catch (System.Exception ex) { innerExceptions.Add(ex); }
            }
            else if (value != null)
            {
                try
                {
                    var convT = Enums.DataTypeEnum.ToType(convertType) ?? throw new ArgumentException($"Cannot convert to {Enums.DataType.Unknown}.", nameof(convertType));
                    var srcConv = TypeDescriptor.GetConverter(value.GetType());
                    var convConv = TypeDescriptor.GetConverter(convT);
                    // For a non-IConvertible source, the source type's converter is asked first to
                    // produce the target type, and then the target's converter is asked to consume
                    // the source.
                    if (srcConv.CanConvertTo(convT))
                        return new DataTypeValue(convertType, srcConv.ConvertTo(value, convT));
                    else if (convConv.CanConvertFrom(value.GetType()))
                        return new DataTypeValue(convertType, convConv.ConvertFrom(value));
                    else
                        throw new InvalidCastException($"No {typeof(TypeConverter)} for converting {value.GetType()} to {convT}.");
                }
                catch (System.Exception ex) { innerExceptions.Add(ex); }
            }

            // Reached only after every route above has failed, and only when the source type
            // itself is supported.
            if (value != null && Enums.DataTypeEnum.TryToDataType(value.GetType(), out var type))
            {
                //redundant, but still guaranteed for all supported conversions
                if (type == convertType)
                    return new DataTypeValue(value);

                //Temporal Types
                switch (value)
                {
                    // A DateTimeOffset goes unchanged to any tag whose type is DateTimeOffset, or
                    // to DotNET_DateTime as its UTC DateTime, so the offset is folded into the
                    // time.
                    case DateTimeOffset dt:
                        if (Enums.DataTypeEnum.ToType(convertType) == typeof(DateTimeOffset))
                            return new DataTypeValue(convertType, dt);
                        switch (convertType)
                        {
                            case Enums.DataType.DotNET_DateTime:
                                return new DataTypeValue(convertType, dt.UtcDateTime);
                        }
                        break;

                    case DateTime dateTime:
                        // new DateTimeOffset(dateTime) takes its offset from Kind: zero for Utc,
                        // and the local zone's offset for Local or Unspecified.
                        if (Enums.DataTypeEnum.ToType(convertType) == typeof(DateTimeOffset))
                            return new DataTypeValue(convertType, new DateTimeOffset(dateTime));
                        break;
                }

                throw new ArgumentException($"Cannot convert {type} to {convertType}.", nameof(convertType), new AggregateException(innerExceptions));
            }

            throw new ArgumentException($"{value} of {nameof(Type)} {value?.GetType()} is not supported for conversion.", nameof(value), new AggregateException(innerExceptions));
        }

        /// <summary>
        /// Any exception from ConvertToDataType yields false and a default instance, whose Value is
        /// null.
        /// </summary>
        public static bool TryConvertToDataType(object value, Enums.DataType convertType, out DataTypeValue convertedValue)
        {
            try 
            { 
                convertedValue = ConvertToDataType(value, convertType);
                return true;
            }
            catch 
            {
                convertedValue = new DataTypeValue();
                return false;
            }
        }

        /// <summary>
        /// A clone must be a separate object. An ICloneable result that is the same reference is
        /// rejected, except for strings, which cannot be changed. A null or non-cloneable reference
        /// value throws InvalidOperationException.
        /// </summary>
        public DataTypeValue Clone()
        {
            object value;
            //A value-type must already have implemented copy by value
            if (this.Value is ValueType v)
            {
                value = v;
            }
            else
            {
                if (this.Value is ICloneable cloneable)
                {
                    value = cloneable.Clone();
                    if (ReferenceEquals(value, this.Value) && cloneable.GetType() != typeof(string))
                        throw new NotImplementedException("ICloneable did not create a clone!" + $" ({cloneable.GetType()})");
                }
                else
                {
                    throw new InvalidOperationException(
                        "Value must be ValueType or ICloneable, otherwise side-effects will occur!");
                }
            }

            // Rebuilding with the old tag checks the clone's type. A clone whose type infers a
            // different tag surfaces as NotImplementedException.
            try
            {
                return new DataTypeValue(this.DataType, value);
            }
            catch (NotSupportedException ex)
            {
                throw new NotImplementedException("ICloneable did not create a clone!", ex);
            }
            catch (ArgumentException ex)
            {
                throw new NotImplementedException("ICloneable did not create a clone!", ex);
            }
        }

        /// <summary>
        /// Each enum tag holds its value as the matching DataTypes.Enum wrapper. The value is cast
        /// to that wrapper, converted to the integer of the same width and sign, and passed to
        /// Enum.ToObject. Any other tag throws InvalidOperationException.
        /// </summary>
        public TEnum Get<TEnum>() where TEnum : struct, Enum
        {
            switch (this.DataType)
            {
                case Enums.DataType.Enum8:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (sbyte)(DataTypes.Enum.Enum8)this.Value);
                case Enums.DataType.UEnum8:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (byte)(DataTypes.Enum.UEnum8)this.Value);
                case Enums.DataType.Enum16:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (short)(DataTypes.Enum.Enum16)this.Value);
                case Enums.DataType.UEnum16:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (ushort)(DataTypes.Enum.UEnum16)this.Value);
                case Enums.DataType.Enum32:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (int)(DataTypes.Enum.Enum32)this.Value);
                case Enums.DataType.UEnum32:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (uint)(DataTypes.Enum.UEnum32)this.Value);
                case Enums.DataType.Enum64:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (long)(DataTypes.Enum.Enum64)this.Value);
                case Enums.DataType.UEnum64:
                    return (TEnum)Enum.ToObject(typeof(TEnum), (ulong)(DataTypes.Enum.UEnum64)this.Value);
                default:
                    throw new InvalidOperationException("Not an enumerated constant.");
            }
        }

        #endregion Public Methods

        #region Explicit implementations

        object ICloneable.Clone() => this.Clone();

        /// <summary>
        /// Lets a DataTypeValue be assigned to a (DataType, object) tuple without calling
        /// Deconstruct.
        /// </summary>
        public static implicit operator DataTypeValueTuple(DataTypeValue typedValue) => (typedValue.DataType, typedValue.Value);

        #endregion Explicit implementations

        #region Equals/HAsh overrides

        public override bool Equals(object obj)
        {
            return obj is DataTypeValue value && Equals(value);
        }

        /// <summary>
        /// Both the tag and the value must match; values compare through object.Equals, which
        /// treats two nulls as equal.
        /// </summary>
        public bool Equals(DataTypeValue other)
        {
            return DataType == other.DataType &&
                   EqualityComparer<object>.Default.Equals(Value, other.Value);
        }

        /// <summary>
        /// Combines the same two parts that Equals compares, so equal instances hash equally; a
        /// null Value contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -1382053921;
            hashCode = hashCode * -1521134295 + DataType.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<object>.Default.GetHashCode(Value);
            return hashCode;
        }

        public static bool operator ==(DataTypeValue left, DataTypeValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(DataTypeValue left, DataTypeValue right)
        {
            return !(left == right);
        }

        #endregion Equals/HAsh overrides
    }
}
