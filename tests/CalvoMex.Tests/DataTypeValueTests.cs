/*
 * Checks DataTypeValue. An int gives an Int32 value that equals the one converted from "42",
 * equals its clone and breaks down into its DataType and boxed value. Enum DataTypes carry plain
 * numbers and are read back with Get<T>. Dates convert between DateTime and DateTimeOffset through
 * UTC. Mismatched or impossible conversions are refused by a false result or an exception.
 */
using System;
using CalvoMex.Data;
using CalvoMex.Enums;
using Xunit;

namespace CalvoMex.Tests
{
    public class DataTypeValueTests
    {
        enum Signed : int { MinusOne = -1 }
        enum Unsigned : int { Max = 255 }

        [Fact]
        public void ValueConvertsClonesAndCompares()
        {
            var value = new DataTypeValue(42);
            var converted = DataTypeValue.ConvertToDataType("42", DataType.Int32);
            (DataType type, object boxed) tuple = value;

            Assert.Equal(DataType.Int32, value.DataType);
            Assert.Equal(value, converted);
            Assert.Equal(value, value.Clone());
            // The same number held as a long is not equal, so equality compares the DataType as
            // well as the number.
            Assert.NotEqual(value, new DataTypeValue(42L));
            Assert.Equal((DataType.Int32, (object)42), tuple);
        }

        [Fact]
        public void EnumValuesGoThroughTheirCarrier()
        {
            var carried = DataTypeValue.ConvertToDataType(-1, DataType.Enum8);

            Assert.Equal(DataType.Enum8, carried.DataType);
            Assert.Equal(Signed.MinusOne, carried.Get<Signed>());
            Assert.Equal(Unsigned.Max, DataTypeValue.ConvertToDataType(255, DataType.UEnum8).Get<Unsigned>());
            // An Int32 value can't be read as an enum; Get<T> works on the enum DataTypes, as with
            // -1 through Enum8 and 255 through UEnum8 above.
            Assert.Throws<InvalidOperationException>(() => new DataTypeValue(1).Get<Signed>());
        }

        [Fact]
        public void DatesConvertBetweenDateTimeAndOffset()
        {
            var offset = new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.FromHours(2));

            var utc = (DateTime)DataTypeValue.ConvertToDataType(offset, DataType.DotNET_DateTime).Value;
            // 10:00 at +02:00 becomes 08:00 with Kind Utc.
            Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc), utc);
            Assert.Equal(new DateTimeOffset(utc), DataTypeValue.ConvertToDataType(utc, DataType.DotNET_DateTimeOffset).Value);
        }

        [Fact]
        public void FailedConversionsAreRefused()
        {
            Assert.False(DataTypeValue.TryConvertToDataType("not a number", DataType.Int32, out var failed));
            // A failed TryConvertToDataType still gives a result, with a null Value.
            Assert.Null(failed.Value);
            Assert.Throws<ArgumentException>(() => DataTypeValue.ConvertToDataType(DateTimeOffset.Now, DataType.Boolean));
            // An explicit DataType must match the argument: an int is not taken as Int64.
            Assert.Throws<ArgumentException>(() => new DataTypeValue(DataType.Int64, 1));
            Assert.Throws<NotSupportedException>(() => new DataTypeValue(new object()));
        }
    }
}
