/*
 * Static helpers for the lobby: a SHA-256 hex digest salted with a fixed suffix, Unix-epoch
 * milliseconds, number formatting and date handling. Date handling uses one shifted clock.
 * getParsedDate goes through ChageTime and NowTime adds its own offset, and both move the time
 * nine hours forward. getRemainTime subtracts two values on that clock and formats the gap. A
 * static abbreviation-to-hours map is filled by the static constructor before any static member is
 * used. A separate abbreviation-to-name map is built per instance, so only dc_TimeZone needs a
 * Util object.
 */
using System;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Text;

public class Util
{
    /// <summary>
    /// Signed hours relative to UTC per abbreviation, e.g. "IST" maps to 5.5. It is assigned once
    /// by the static constructor. The field is readonly, but the dictionary itself can still be
    /// changed. Lookups use the default comparer, so they are case-sensitive and "ist" is not
    /// found.
    /// </summary>
    public static readonly Dictionary<string, double> AbbreviationsMap;

    /// <summary>
    /// Abbreviation-to-name table, rebuilt for every Util instance because the field is not static.
    /// The rows repeat several abbreviations, such as "AST", "CST" and "IST". BuildTimeZoneMap
    /// keeps only the first row for each, so "AST" resolves to "Arabia Standard Time" and "IST" to
    /// "Israel Standard Time". Reordering rows changes which name wins. Keys are case-sensitive, so
    /// "ChST" is distinct from "CHST". These abbreviations and those in AbbreviationsMap are
    /// separate lists and do not all match; "A", for example, appears only here.
    /// </summary>
    Dictionary<string, string> dc_TimeZone = BuildTimeZoneMap(new string[,]
        {
	        { "A", "Alpha Time Zone" },
	        { "ACDT", "Australian Central Daylight Time" },
	        { "ACST", "Australian Central Standard Time" },
	        { "ADT", "Atlantic Daylight Time" },
	        { "ADT", "Atlantic Daylight Time" },
	        { "AEDT", "Australian Eastern Daylight Time" },
	        { "AEST", "Australian Eastern Standard Time" },
	        { "AFT", "Afghanistan Time" },
	        { "AKDT", "Alaska Daylight Time" },
	        { "AKST", "Alaska Standard Time" },
	        { "ALMT", "Alma-Ata Time" },
	        { "AMST", "Armenia Summer Time" },
	        { "AMST", "Amazon Summer Time" },
	        { "AMT", "Armenia Time" },
	        { "AMT", "Amazon Time" },
	        { "ANAST", "Anadyr Summer Time" },
	        { "ANAT", "Anadyr Time" },
	        { "AQTT", "Aqtobe Time" },
	        { "ART", "Argentina Time" },
	        { "AST", "Arabia Standard Time" },
	        { "AST", "Atlantic Standard Time" },
	        { "AST", "Atlantic Standard Time" },
	        { "AST", "Atlantic Standard Time" },
	        { "AWDT", "Australian Western Daylight Time" },
	        { "AWST", "Australian Western Standard Time" },
	        { "AZOST", "Azores Summer Time" },
	        { "AZOT", "Azores Time" },
	        { "AZST", "Azerbaijan Summer Time" },
	        { "AZT", "Azerbaijan Time" },
	        { "B", "Bravo Time Zone" },
	        { "BNT", "Brunei Darussalam Time" },
	        { "BOT", "Bolivia Time" },
	        { "BRST", "Brasilia Summer Time" },
	        { "BRT", "Brasília time" },
	        { "BST", "Bangladesh Standard Time" },
	        { "BST", "British Summer Time" },
	        { "BTT", "Bhutan Time" },
	        { "C", "Charlie Time Zone" },
	        { "CAST", "Casey Time" },
	        { "CAT", "Central Africa Time" },
	        { "CCT", "Cocos Islands Time" },
	        { "CDT", "Cuba Daylight Time" },
	        { "CDT", "Central Daylight Time" },
	        { "CEST", "Central European Summer Time" },
	        { "CET", "Central European Time" },
	        { "CET", "Central European Time" },
	        { "CHADT", "Chatham Island Daylight Time" },
	        { "CHAST", "Chatham Island Standard Time" },
	        { "CKT", "Cook Island Time" },
	        { "CLST", "Chile Summer Time" },
	        { "CLT", "Chile Standard Time" },
	        { "COT", "Colombia Time" },
	        { "CST", "China Standard Time" },
	        { "CST", "Central Standard Time" },
	        { "CST", "Cuba Standard Time" },
	        { "CST", "Central Standard Time" },
	        { "CVT", "Cape Verde Time" },
	        { "CXT", "Christmas Island Time" },
	        { "ChST", "Chamorro Standard Time" },
	        { "D", "Delta Time Zone" },
	        { "DAVT", "Davis Time" },
	        { "E", "Echo Time Zone" },
	        { "EASST", "Easter Island Summer Time" },
	        { "EAST", "Easter Island Standard Time" },
	        { "EAT", "Eastern Africa Time" },
	        { "EAT", "East Africa Time" },
	        { "ECT", "Ecuador Time" },
	        { "EDT", "Eastern Daylight Time" },
	        { "EDT", "Eastern Daylight Time" },
	        { "EDT", "Eastern Daylight Time" },
	        { "EEST", "Eastern European Summer Time" },
	        { "EEST", "Eastern European Summer Time" },
	        { "EEST", "Eastern European Summer Time" },
	        { "EET", "Eastern European Time" },
	        { "EET", "Eastern European Time" },
	        { "EET", "Eastern European Time" },
	        { "EGST", "Eastern Greenland Summer Time" },
	        { "EGT", "East Greenland Time" },
	        { "EST", "Eastern Standard Time" },
	        { "EST", "Eastern Standard Time" },
	        { "EST", "Eastern Standard Time" },
	        { "ET", "Tiempo del Este" },
	        { "ET", "Tiempo del Este" },
	        { "ET", "Tiempo Del Este " },
	        { "F", "Foxtrot Time Zone" },
	        { "FJST", "Fiji Summer Time" },
	        { "FJT", "Fiji Time" },
	        { "FKST", "Falkland Islands Summer Time" },
	        { "FKT", "Falkland Island Time" },
	        { "FNT", "Fernando de Noronha Time" },
	        { "G", "Golf Time Zone" },
	        { "GALT", "Galapagos Time" },
	        { "GAMT", "Gambier Time" },
	        { "GET", "Georgia Standard Time" },
	        { "GFT", "French Guiana Time" },
	        { "GILT", "Gilbert Island Time" },
	        { "GMT", "Greenwich Mean Time" },
	        { "GMT", "Greenwich Mean Time" },
	        { "GST", "Gulf Standard Time" },
	        { "GYT", "Guyana Time" },
	        { "H", "Hotel Time Zone" },
	        { "HAA", "Heure Avancée de l'Atlantique" },
	        { "HAA", "Heure Avancée de l'Atlantique" },
	        { "HAC", "Heure Avancée du Centre" },
	        { "HADT", "Hawaii-Aleutian Daylight Time" },
	        { "HAE", "Heure Avancée de l'Est " },
	        { "HAE", "Heure Avancée de l'Est " },
	        { "HAP", "Heure Avancée du Pacifique" },
	        { "HAR", "Heure Avancée des Rocheuses" },
	        { "HAST", "Hawaii-Aleutian Standard Time" },
	        { "HAT", "Heure Avancée de Terre-Neuve" },
	        { "HAY", "Heure Avancée du Yukon" },
	        { "HKT", "Hong Kong Time" },
	        { "HLV", "Hora Legal de Venezuela" },
	        { "HNA", "Heure Normale de l'Atlantique" },
	        { "HNA", "Heure Normale de l'Atlantique" },
	        { "HNA", "Heure Normale de l'Atlantique" },
	        { "HNC", "Heure Normale du Centre" },
	        { "HNC", "Heure Normale du Centre" },
	        { "HNE", "Heure Normale de l'Est" },
	        { "HNE", "Heure Normale de l'Est" },
	        { "HNE", "Heure Normale de l'Est" },
	        { "HNP", "Heure Normale du Pacifique" },
	        { "HNR", "Heure Normale des Rocheuses" },
	        { "HNT", "Heure Normale de Terre-Neuve" },
	        { "HNY", "Heure Normale du Yukon" },
	        { "HOVT", "Hovd Time" },
	        { "I", "India Time Zone" },
	        { "ICT", "Indochina Time" },
	        { "IDT", "Israel Daylight Time" },
	        { "IOT", "Indian Chagos Time" },
	        { "IRDT", "Iran Daylight Time" },
	        { "IRKST", "Irkutsk Summer Time" },
	        { "IRKT", "Irkutsk Time" },
	        { "IRST", "Iran Standard Time" },
	        { "IST", "Israel Standard Time" },
	        { "IST", "India Standard Time" },
	        { "IST", "Irish Standard Time" },
	        { "JST", "Japan Standard Time" },
	        { "K", "Kilo Time Zone" },
	        { "KGT", "Kyrgyzstan Time" },
	        { "KRAST", "Krasnoyarsk Summer Time" },
	        { "KRAT", "Krasnoyarsk Time" },
	        { "KST", "Korea Standard Time" },
	        { "KUYT", "Kuybyshev Time" },
	        { "L", "Lima Time Zone" },
	        { "LHDT", "Lord Howe Daylight Time" },
	        { "LHST", "Lord Howe Standard Time" },
	        { "LINT", "Line Islands Time" },
	        { "M", "Mike Time Zone" },
	        { "MAGST", "Magadan Summer Time" },
	        { "MAGT", "Magadan Time" },
	        { "MART", "Marquesas Time" },
	        { "MAWT", "Mawson Time" },
	        { "MDT", "Mountain Daylight Time" },
	        { "MESZ", "Mitteleuropäische Sommerzeit" },
	        { "MEZ", "Mitteleuropäische Zeit" },
	        { "MHT", "Marshall Islands Time" },
	        { "MMT", "Myanmar Time" },
	        { "MSD", "Moscow Daylight Time" },
	        { "MSK", "Moscow Standard Time" },
	        { "MST", "Mountain Standard Time" },
	        { "MUT", "Mauritius Time" },
	        { "MVT", "Maldives Time" },
	        { "MYT", "Malaysia Time" },
	        { "N", "November Time Zone" },
	        { "NCT", "New Caledonia Time" },
	        { "NDT", "Newfoundland Daylight Time" },
	        { "NFT", "Norfolk Time" },
	        { "NOVST", "Novosibirsk Summer Time" },
	        { "NOVT", "Novosibirsk Time" },
	        { "NPT", "Nepal Time " },
	        { "NST", "Newfoundland Standard Time" },
	        { "NUT", "Niue Time" },
	        { "NZDT", "New Zealand Daylight Time" },
	        { "NZDT", "New Zealand Daylight Time" },
	        { "NZST", "New Zealand Standard Time" },
	        { "NZST", "New Zealand Standard Time" },
	        { "O", "Oscar Time Zone" },
	        { "OMSST", "Omsk Summer Time" },
	        { "OMST", "Omsk Standard Time" },
	        { "P", "Papa Time Zone" },
	        { "PDT", "Pacific Daylight Time" },
	        { "PET", "Peru Time" },
	        { "PETST", "Kamchatka Summer Time" },
	        { "PETT", "Kamchatka Time" },
	        { "PGT", "Papua New Guinea Time" },
	        { "PHOT", "Phoenix Island Time" },
	        { "PHT", "Philippine Time" },
	        { "PKT", "Pakistan Standard Time" },
	        { "PMDT", "Pierre & Miquelon Daylight Time" },
	        { "PMST", "Pierre & Miquelon Standard Time" },
	        { "PONT", "Pohnpei Standard Time" },
	        { "PST", "Pacific Standard Time" },
	        { "PST", "Pitcairn Standard Time" },
	        { "PT", "Tiempo del Pacífico" },
	        { "PWT", "Palau Time" },
	        { "PYST", "Paraguay Summer Time" },
	        { "PYT", "Paraguay Time" },
	        { "Q", "Quebec Time Zone" },
	        { "R", "Romeo Time Zone" },
	        { "RET", "Reunion Time" },
	        { "S", "Sierra Time Zone" },
	        { "SAMT", "Samara Time" },
	        { "SAST", "South Africa Standard Time" },
	        { "SBT", "Solomon IslandsTime" },
	        { "SCT", "Seychelles Time" },
	        { "SGT", "Singapore Time" },
	        { "SRT", "Suriname Time" },
	        { "SST", "Samoa Standard Time" },
	        { "T", "Tango Time Zone" },
	        { "TAHT", "Tahiti Time" },
	        { "TFT", "French Southern and Antarctic Time" },
	        { "TJT", "Tajikistan Time" },
	        { "TKT", "Tokelau Time" },
	        { "TLT", "East Timor Time" },
	        { "TMT", "Turkmenistan Time" },
	        { "TVT", "Tuvalu Time" },
	        { "U", "Uniform Time Zone" },
	        { "ULAT", "Ulaanbaatar Time" },
	        { "UTC", "Universal Time Coordinated" },
	        { "UYST", "Uruguay Summer Time" },
	        { "UYT", "Uruguay Time" },
	        { "UZT", "Uzbekistan Time" },
	        { "V", "Victor Time Zone" },
	        { "VET", "Venezuelan Standard Time" },
	        { "VLAST", "Vladivostok Summer Time" },
	        { "VLAT", "Vladivostok Time" },
	        { "VUT", "Vanuatu Time" },
	        { "W", "Whiskey Time Zone" },
	        { "WAST", "West Africa Summer Time" },
	        { "WAT", "West Africa Time" },
	        { "WEST", "Western European Summer Time" },
	        { "WEST", "Western European Summer Time" },
	        { "WESZ", "Westeuropäische Sommerzeit" },
	        { "WET", "Western European Time" },
	        { "WET", "Western European Time" },
	        { "WEZ", "Westeuropäische Zeit" },
	        { "WFT", "Wallis and Futuna Time" },
	        { "WGST", "Western Greenland Summer Time" },
	        { "WGT", "West Greenland Time" },
	        { "WIB", "Western Indonesian Time" },
	        { "WIT", "Eastern Indonesian Time" },
	        { "WITA", "Central Indonesian Time" },
	        { "WST", "Western Sahara Summer Time" },
	        { "WST", "West Samoa Time" },
	        { "WT", "Western Sahara Standard Time" },
	        { "X", "X-ray Time Zone" },
	        { "Y", "Yankee Time Zone" },
	        { "YAKST", "Yakutsk Summer Time" },
	        { "YAKT", "Yakutsk Time" },
	        { "YAPT", "Yap Time" },
	        { "YEKST", "Yekaterinburg Summer Time" },
	        { "YEKT", "Yekaterinburg Time" },
	        { "Z", "Zulu Time Zone" }
        });

    /// <summary>
    /// Turns an n-by-2 array of abbreviation/name pairs into a dictionary, walking rows in order
    /// and using GetLength(0) as the row count. An empty array gives an empty map.
    /// </summary>
    private static Dictionary<string, string> BuildTimeZoneMap(string[,] entries)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        for (int i = 0; i < entries.GetLength(0); i++)
        {
            // This check is what keeps repeated abbreviations from throwing, since Dictionary.Add
            // raises ArgumentException on a second "AST". The first occurrence wins, and later
            // rows with the same key are dropped even when their name differs.
            if (!map.ContainsKey(entries[i, 0]))
                map.Add(entries[i, 0], entries[i, 1]);
        }
        return map;
    }

    /// <summary>
    /// Suffix appended to every input before hashing in makeSHA256. Changing it changes every
    /// digest, so values hashed earlier would no longer match.
    /// </summary>
    static string st_Key = "YOUR_HASH_KEY";

    /// <summary>
    /// Runs once before any static member of Util is used, filling AbbreviationsMap. Each key goes
    /// through Dictionary.Add, which throws on a repeated key. An exception here surfaces as
    /// TypeInitializationException and makes the whole class unusable, so a new entry must use an
    /// abbreviation not already listed. Values are doubles so that half-hour zones keep their
    /// fraction, e.g. "ACST" 9.5 or "NDT" -2.5.
    /// </summary>
    static Util()
    {
        Dictionary<String, double> dict = new Dictionary<String, double>();
        dict.Add("ACDT", 10.5);
        dict.Add("ACST", 09.5);
        dict.Add("ADT", -3.0);
        dict.Add("AEDT", 11.0);
        dict.Add("AEST", 10.0);
        dict.Add("AHDT", -9.0);
        dict.Add("AHST", -10.0);
        dict.Add("AST", -4.0);
        dict.Add("AT", -2.0);
        dict.Add("AWDT", 9.0);
        dict.Add("AWST", 8.0);
        dict.Add("BAT", 3.0);
        dict.Add("BDST", 2.0);
        dict.Add("BET", -11.0);
        dict.Add("BST", -3.0);
        dict.Add("BT", 3.0);
        dict.Add("BZT2", -3.0);
        dict.Add("CADT", -10.5);
        dict.Add("CAST", 9.5);
        dict.Add("CAT", -10.0);
        dict.Add("CCT", 8.0);
        dict.Add("CDT", -5.0);
        dict.Add("CED", 2.0);
        dict.Add("CET", 1.0);
        dict.Add("CST", -6.0);
        dict.Add("CENTRAL", 6.0);
        dict.Add("EAST", 10.0);
        dict.Add("EDT", -4.0);
        dict.Add("EED", 3.0);
        dict.Add("EET", 2.0);
        dict.Add("EEST", 3.0);
        dict.Add("EST", -5.0);
        dict.Add("EASTERN", -5.0);
        dict.Add("FST", 2.0);
        dict.Add("FWT", 1.0);
        dict.Add("GMT", 0.0);
        dict.Add("GST", 1.0);
        dict.Add("HDT", -9.0);
        dict.Add("HST", -10.0);
        dict.Add("IDLE", 12.0);
        dict.Add("IDLW", -12.0);
        dict.Add("IST", 5.5);
        dict.Add("IT", 3.5);
        dict.Add("KST", 9.0);
        dict.Add("JST", 9.0);
        dict.Add("JT", 7.0);
        dict.Add("MDT", -6.0);
        dict.Add("MED", 2.0);
        dict.Add("MET", 1.0);
        dict.Add("MEST", 2.0);
        dict.Add("MEWT", 1.0);
        dict.Add("MST", -7.0);
        dict.Add("MOUNTAIN", -7.0);
        dict.Add("MT", 8.0);
        dict.Add("NDT", -2.5);
        dict.Add("NFT", -3.5);
        dict.Add("NT", -11.0);
        dict.Add("NST", 6.5);
        dict.Add("NZ", 11.0);
        dict.Add("NZST", 12.0);
        dict.Add("NZDT", 13.0);
        dict.Add("NZT", 12.0);
        dict.Add("PDT", -7.0);
        dict.Add("PST", -8.0);
        dict.Add("PACIFIC", -8.0);
        dict.Add("ROK", 9.0);
        dict.Add("SAD", 10.0);
        dict.Add("SAST", 9.0);
        dict.Add("SAT", 9.0);
        dict.Add("SDT", 10.0);
        dict.Add("SST", 2.0);
        dict.Add("SWT", 1.0);
        dict.Add("USZ3", 4.0);
        dict.Add("USZ4", 5.0);
        dict.Add("USZ5", 6.0);
        dict.Add("USZ6", 7.0);
        dict.Add("UT", 0.0);
        dict.Add("UTC", 0.0);
        dict.Add("UZ10", 11.0);
        dict.Add("WAT", -1.0);
        dict.Add("WET", 0.0);
        dict.Add("WST", 8.0);
        dict.Add("YDT", -8.0);
        dict.Add("YST", -9.0);
        dict.Add("ZP4", 4.0);
        dict.Add("ZP5", 5.0);
        dict.Add("ZP6", 6.0);
        // The map is assigned to the public field only after every entry has been added.
        AbbreviationsMap = dict;

    }
    /// <summary>
    /// Appends st_Key to the input, encodes the result as UTF-8, hashes it with SHA-256 and returns
    /// the 32-byte digest as 64 lowercase hex characters. Equal inputs give equal strings. A null
    /// input concatenates as empty, so the digest is then of the suffix alone.
    /// </summary>
    public static string makeSHA256(string st_Source)
    {
        st_Source += st_Key;
        SHA256Managed sha = new SHA256Managed();
        byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(st_Source));
        string returnValue = String.Empty;
        // "{0:x2}" pads each byte to two digits, e.g. 0x0a becomes "0a" rather than "a", which
        // keeps the output length fixed at 64.
        foreach (byte b in hash)
            returnValue += String.Format("{0:x2}", b);
        return returnValue;

    }

    /// <summary>
    /// Unix epoch as a UTC value. currentTimeMillis subtracts it from DateTime.UtcNow, and both
    /// values are on the UTC clock, so the difference contains no local offset.
    /// </summary>
    public static readonly DateTime dt_Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Milliseconds since the Unix epoch. The cast drops the fractional part of TotalMilliseconds.
    /// Unlike NowTime, no nine-hour shift is applied here.
    /// </summary>
    public static long currentTimeMillis()
    {
        return (long)(DateTime.UtcNow - dt_Jan1st1970).TotalMilliseconds;
    }

    
    /// <summary>
    /// Formats with the current culture's group separator and no decimals. Under a comma-grouping
    /// culture, 1234567 gives "1,234,567", 0 gives "0" and -1500 gives "-1,500".
    /// </summary>
    public static string getUnitNumber(long lg_Number)
    {
        return String.Format("{0:#,##0}", lg_Number);
    }

    /// <summary>
    /// The format string is built at run time. With it_Unit = 2 it becomes "{0:f2}", so 3.14159f
    /// prints as "3.14". With it_Unit = 0 it becomes "{0:f0}" and prints a whole number. The
    /// decimal separator follows the current culture.
    /// </summary>
    public static string getFloatNumber(float fl_Number, int it_Unit)
    {
        return String.Format("{0:f"+it_Unit+"}", fl_Number);
    }

    /// <summary>
    /// Tries twelve fixed formats in order and returns the first successful parse, moved forward
    /// nine hours by ChageTime so it sits on the same clock as NowTime. The 24-hour "HH" formats
    /// come before the 12-hour "hh ... tt" ones, and each group tries zero to three fractional
    /// digits. "f", "ff" and "fff" each demand exactly that many digits, so a time part
    /// "12:00:00.25" matches only the "ss.ff" pattern. A null provider means the current culture
    /// supplies the AM/PM designators.
    /// </summary>
    public static System.DateTime getParsedDate(string st_Date)
    {
        string format = "yyyy-MM-dd HH:mm:ss";

        System.DateTime dtResult;
        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "yyyy-MM-dd HH:mm:ss.f";
        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "yyyy-MM-dd HH:mm:ss.ff";
        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "yyyy-MM-dd HH:mm:ss.fff";
        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }
        
        format = "yyyy-MM-dd hh:mm:ss tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "yyyy-MM-dd hh:mm:ss.f tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "yyyy-MM-dd hh:mm:ss.ff tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "yyyy-MM-dd hh:mm:ss.fff tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }


        // Day-first formats are tried last and accept only the 12-hour clock with an AM/PM
        // designator. Here "/" is the current culture's date separator, not a literal slash.
        format = "dd/MM/yyyy hh:mm:ss tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "dd/MM/yyyy hh:mm:ss.f tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "dd/MM/yyyy hh:mm:ss.ff tt";

        if (System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult))
        {
            return ChageTime(dtResult);
        }

        format = "dd/MM/yyyy hh:mm:ss.fff tt";

        // The result of this last attempt is not checked. When no format matched, TryParseExact
        // has left dtResult as DateTime.MinValue, and the method returns that value plus nine
        // hours. Null or empty input ends here the same way, because TryParseExact returns false
        // for it.
        System.DateTime.TryParseExact(st_Date, format, null, System.Globalization.DateTimeStyles.None, out dtResult);

        return ChageTime(dtResult);
    }

    /// <summary>
    /// Formats in 24-hour form with no zone conversion, so a value from getParsedDate prints
    /// already shifted. The pattern equals getParsedDate's first format, so passing this output
    /// back through getParsedDate adds another nine hours.
    /// </summary>
    public static string TimeToString(DateTime dt_Date)
    {
        return dt_Date.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Subtracts NowTime from the target, so dt_Date should be on the same shifted clock, such as a
    /// value from getParsedDate. The branch depends on the whole-number part of the span. For
    /// example, 1 day 5 h 30 min has TotalDays 1.23 and gives "1일 5시간". A span of 3 h 20 min has
    /// TotalDays 0 and TotalHours 3, giving "3시간 20분". A span of 45 s gives "0분 45초".
    /// </summary>
    public static string getRemainTime(DateTime dt_Date)
    {
        System.TimeSpan oRemainTime = dt_Date - NowTime();

        if ((int)oRemainTime.TotalDays > 0)
        {
            return (int)oRemainTime.TotalDays + "일 " + oRemainTime.Hours + "시간";
        }
        else if ((int)oRemainTime.TotalHours > 0)
        {
            return (int)oRemainTime.TotalHours + "시간 " + oRemainTime.Minutes + "분";
        }
        else {
            // Spans already past also land here, because truncating a negative total gives zero or
            // less. For example, 90 s overdue has TotalMinutes -1.5, truncated to -1, and Seconds
            // -30, giving "-1분 -30초".
            return (int)oRemainTime.TotalMinutes + "분 " + oRemainTime.Seconds + "초";
        }
    }

    /// <summary>
    /// Adds a fixed nine hours and keeps the input's Kind, so parsed values with Kind Unspecified
    /// stay Unspecified. Every return path of getParsedDate goes through here.
    /// </summary>
    public static DateTime ChageTime(DateTime dt_Date)
    {
        return dt_Date + new TimeSpan(9, 00, 00);
    }

    /// <summary>
    /// Current UTC time moved forward nine hours; this is the clock getRemainTime measures against.
    /// The returned Kind is still Utc even though the value is nine hours ahead of UTC.
    /// </summary>
    public static DateTime NowTime()
    {
        return DateTime.UtcNow + new TimeSpan(9, 00, 00);
    }
}
