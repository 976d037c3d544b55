/*
 * Checks the number and date formatting in Util, big-endian reading in Converter, and the order
 * kept by LinkedHashMap. Each test calls the static helpers or a new map directly and needs no
 * game setup.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class UtilityRulesTests
{
    [Fact]
    public void UnitNumberGroupsThousandsAndFloatKeepsTheGivenDecimals()
    {
        Assert.Equal("1,234,567", Util.getUnitNumber(1234567));
        Assert.Equal("0", Util.getUnitNumber(0));
        Assert.Equal("3.14", Util.getFloatNumber(3.14159f, 2));
        // With zero decimals no point is printed.
        Assert.Equal("3", Util.getFloatNumber(3.14159f, 0));
    }

    [Fact]
    public void ServerDatesAreReadInAnyOfTheirFormatsAndShiftedToKoreanTime()
    {
        // A server time of 12:30 is read as 21:30, nine hours later.
        DateTime dt_Expected = new DateTime(2024, 3, 1, 21, 30, 0);
        Assert.Equal(dt_Expected, Util.getParsedDate("2024-03-01 12:30:00"));
        // The fractional-second format is accepted too: ".5" adds 500 ms.
        Assert.Equal(dt_Expected.AddMilliseconds(500), Util.getParsedDate("2024-03-01 12:30:00.5"));
        // TimeToString prints the time as given, with no shift back.
        Assert.Equal("2024-03-01 21:30:00", Util.TimeToString(dt_Expected));
    }

    [Fact]
    public void RemainingTimeIsShownInDaysHoursOrMinutes()
    {
        // Only the prefix is checked, because NowTime moves between building the target and
        // measuring it.
        Assert.StartsWith("2일 ", Util.getRemainTime(Util.NowTime().AddDays(2).AddHours(3).AddMinutes(1)));
        Assert.StartsWith("5시간 ", Util.getRemainTime(Util.NowTime().AddHours(5).AddMinutes(10)));
        Assert.StartsWith("7분 ", Util.getRemainTime(Util.NowTime().AddMinutes(7).AddSeconds(30)));
    }

    [Fact]
    public void ConverterReadsBigEndianNumbersAndUtf8Text()
    {
        // Big-endian: 1 * 256 + 2 = 258.
        Assert.Equal(258, Converter.ByteArrayToInt(new byte[] { 0, 0, 1, 2 }));
        // The same bytes 0xFFFE read as a signed short give -2 and as an unsigned short give
        // 65534.
        Assert.Equal((short)-2, Converter.ByteArrayToShort(new byte[] { 0xFF, 0xFE }));
        Assert.Equal((ushort)65534, Converter.ByteArrayToUShort(new byte[] { 0xFF, 0xFE }));
        Assert.Equal("마왕", Converter.getString(Converter.getByteArray("마왕")));
    }

    [Fact]
    public void LinkedHashMapKeepsInsertionOrderAcrossUpdatesAndRemovals()
    {
        LinkedHashMap map = new LinkedHashMap();
        map.Put("b", 1);
        map.Put("a", 2);
        // Putting "b" again replaces its value but keeps its first position.
        map.Put("b", 3);
        Assert.Equal(new ArrayList { "b", "a" }, map.Keys());
        Assert.Equal(new ArrayList { 3, 2 }, map.Velues());

        // Removing index 0 drops "b", so "a" moves to index 0 and index 1 no longer exists.
        map.RemoveAt(0);
        Assert.Equal(2, map.GetAt(0));
        Assert.False(map.ContainsKey("b"));
        Assert.False(map.ExistsAt(1));
    }
}
