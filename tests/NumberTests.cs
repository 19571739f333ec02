/*
 * Checks how BigIntToString shortens BigInteger values with a unit, and the LongLong digit type's
 * addition with carry, subtraction, scaling and comparison. LongLong values are built from int
 * arrays of single digits, most significant first, and turned back into arrays or strings.
 */
using System;
using System.Linq;
using BigNumber;
using Xunit;

/// <summary> How big numbers are shown, and LongLong's digit arithmetic. </summary>
public class NumberTests : GameTest
{
    /// <summary>
    /// Turns each character into its digit and keeps leading zeros, so "0999" becomes 0, 9, 9, 9.
    /// </summary>
    static int[] Digits(string s) { return s.Select(c => c - '0').ToArray(); }

    [Fact]
    public void Big_numbers_show_with_a_unit_and_one_truncated_decimal()
    {
        Start();
        Func<string, string> show = s => God.Instance.BigIntToString(new BigInteger(s));
        // Digits past the first decimal are cut, not rounded: 1999 shows 1.9K and 999999 shows
        // 999.9K.
        Assert.Equal("999", show("999"));
        Assert.Equal("1.9K", show("1999"));
        Assert.Equal("999.9K", show("999999"));
        Assert.Equal("1.2M", show("1234567"));
        Assert.Equal("12.3B", show("12345678901"));
        Assert.Equal("1.0T", show("1" + new string('0', 12)));
        Assert.Equal("1.0P", show("1" + new string('0', 15)));
        Assert.Equal("1.0E", show("1" + new string('0', 18)));
        Assert.Equal("1.0Z", show("1" + new string('0', 21)));
        Assert.Equal("1.5Y", show("15" + new string('0', 23)));
        // Y is the largest unit, so 10^27 stays in Y as 1000.0Y.
        Assert.Equal("1000.0Y", show("1" + new string('0', 27)));
    }

    [Fact]
    public void LongLong_adds_subtracts_and_shows_its_digits()
    {
        LongLong sum = (LongLong)Digits("999") + (LongLong)Digits("1");
        Assert.Equal("1.0K", sum.ToString());
        // The sum is held as 28 digits however few the inputs had.
        Assert.Equal(28, ((int[])sum).Length);
        Assert.Equal("1.2M", new LongLong(Digits("1234567")).ToString());
        Assert.Equal("999", ((LongLong)Digits("1000") - (LongLong)Digits("1")).ToString());
        Assert.Equal("12", ((LongLong)Digits("1234") - (LongLong)Digits("1222")).ToString());
        Assert.Equal("0", ((LongLong)Digits("5") - (LongLong)Digits("5")).ToString());
    }

    [Fact]
    public void LongLong_multiplies_keeping_each_digits_fraction()
    {
        // 15 * 1.5 = 22.5 shows as 22: the half is not rounded up.
        Assert.Equal("22", ((LongLong)Digits("15") * 1.5f).ToString());
        Assert.Equal("30", ((LongLong)Digits("15") * 2).ToString());
    }

    [Fact]
    public void LongLong_compares_across_lengths()
    {
        LongLong thousand = (LongLong)Digits("999") + (LongLong)Digits("1");
        Assert.False(thousand > (LongLong)Digits("1000"));
        Assert.False(thousand < (LongLong)Digits("1000"));
        // Leading zeros do not count: 0999 is 999, below 1000, and 000 equals 0.
        Assert.True(thousand > (LongLong)Digits("0999"));
        Assert.True(thousand < (LongLong)Digits("1001"));
        Assert.True((LongLong)Digits("12") < (LongLong)Digits("0013"));
        Assert.True((LongLong)Digits("0013") > (LongLong)Digits("12"));
        Assert.True((LongLong)Digits("99") < (LongLong)Digits("100"));
        Assert.False((LongLong)Digits("000") > (LongLong)Digits("0"));
    }
}
