/*
 * Reads key=value text lines that describe up to eleven numbered measurement points (indices 0 to
 * 10) and turns them into GpsData records. The index suffix on each line selects or creates a
 * record. The GPS, level and frequency patterns then fill in whatever that line carries, so one
 * point's values may come from several lines in any order. After all lines are read, points
 * without a usable position are dropped and the rest are sorted by index. The point with the
 * highest level is then flagged as the leak, and the latitude and longitude bounds are computed,
 * all before the constructor returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HL7000.Helper;

namespace HL7000.ArcGisControl
{
    public class GpsData
    {
        public UInt32 Index { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Level { get; set; }
        public UInt32 Frequency { get; set; }
        public bool IsLeak { get; set; }
    }

    internal class FileParser
    {
        /// <summary>
        /// The value is a quoted pair with latitude first. For a GPS key with suffix _3 and value "
        /// 31.2 , 121.5 ", record 3 gets Latitude 31.2 and Longitude 121.5. Both numbers need a
        /// decimal point and no sign.
        /// </summary>
        readonly Regex _gpsRegex = new Regex(FileConstants.GpsPosition+@"_(\d*)=""\s*(\d*\.\d*)\s*,\s*(\d*\.\d*)\s*""");
        readonly Regex _levelRegex = new Regex(FileConstants.Level + @"_(\d*)=(\d*\.\d*)");
        readonly Regex _frequencyRegex = new Regex(FileConstants.Frequency + @"_(\d*)=(\d*)");
        /// <summary>
        /// Matches the first "_digits=" anywhere in the line, whatever the key, so it only chooses
        /// which record the line belongs to.
        /// </summary>
        readonly Regex _indexRegex = new Regex(@"_(\d*)=");

        public List<GpsData> Data { get; } = new List<GpsData>();

        public FileParser(IEnumerable<string> lines)
        {
            foreach (var line in lines)
            {
                var match = _indexRegex.Match(line);
                if (match.Success)
                {
                    var index = match.Groups[1].Value.ParseUInt32();
                    // Lines whose index is above 10 are skipped entirely and create no record.
                    if (index <= 10)
                    {
                        var data = GetOrCreate(index);

                        match = _gpsRegex.Match(line);
                        if (match.Success)
                        {
                            data.Latitude = match.Groups[2].Value.ParseDouble();
                            data.Longitude = match.Groups[3].Value.ParseDouble();
                        }

                        match = _levelRegex.Match(line);
                        if (match.Success)
                        {
                            data.Level = match.Groups[2].Value.ParseDouble();
                        }

                        match = _frequencyRegex.Match(line);
                        if (match.Success)
                        {
                            data.Frequency = match.Groups[2].Value.ParseUInt32();
                        }
                    }
                    
                }
            }

            // A record that never received a GPS line keeps 0 for both coordinates and is removed
            // here, as is any record with a coordinate at or below zero.
            Data.RemoveAll(a => a.Latitude < double.Epsilon || a.Longitude < double.Epsilon);
            // With no points left, Leak stays null and all four bounds stay 0.
            if (Data.Count > 0)
            {
                Data = Data.OrderBy(a => a.Index).ToList();

                // On equal levels the comparison keeps the later item. For levels 2.0, 5.0 and 5.0
                // at indices 1, 2 and 3, index 3 becomes the leak.
                Leak = Data.Aggregate(((i1, i2) => i1.Level > i2.Level ? i1 : i2));
                Leak.IsLeak = true;

                MaxY = Data.Aggregate(((i1, i2) => i1.Latitude > i2.Latitude ? i1 : i2)).Latitude;
                MinY = Data.Aggregate(((i1, i2) => i1.Latitude < i2.Latitude ? i1 : i2)).Latitude;

                MaxX = Data.Aggregate(((i1, i2) => i1.Longitude > i2.Longitude ? i1 : i2)).Longitude;
                MinX = Data.Aggregate(((i1, i2) => i1.Longitude < i2.Longitude ? i1 : i2)).Longitude;
            }
        }

        public GpsData Leak { get; }

        public double MinX { get; }
        public double MinY { get; }

        public double MaxX { get; }
        public double MaxY { get; }

        /// <summary>
        /// The linear search keeps each index on a single record, however many lines mention it.
        /// </summary>
        private GpsData GetOrCreate(UInt32 index)
        {
            var result = Data.FirstOrDefault(a => a.Index == index);
            if (result == null)
            {
                result = new GpsData {Index = index};
                Data.Add(result);
            }

            return result;
        }
    }
}
