/*
 * Checks that FileParser groups Level_n, GPS-Position_n and Frequency_n lines by their index n.
 * Indices without a position give no point, the loudest point is marked as the leak, and the
 * bounds span the kept points, with X as longitude and Y as latitude.
 */
using System.Linq;
using HL7000.ArcGisControl;
using Xunit;

namespace HL7000.Tests
{
    public class FileParserTests
    {
        [Fact]
        public void Lines_MergeIntoOnePointPerIndexWithTheLoudestAsLeak()
        {
            // Lines are out of order on purpose. Index 3 has no position, and the assertions
            // require that indices 4 and 11 are left out as well, so only 1 and 2 remain.
            FileParser parser = new FileParser(new[]
            {
                "Measurementtype=Pinpointing",
                "Level_2=3.5",
                "GPS-Position_2=\"51.2, 7.1\"",
                "Frequency_2=400",
                "GPS-Position_1=\"51.1, 7.0\"",
                "Level_1=1.5",
                "Level_3=9.0",
                "GPS-Position_4=\"0.0, 7.5\"",
                "Level_4=8.0",
                "GPS-Position_11=\"52.0, 8.0\"",
                "Level_11=9.5",
            });

            // Data comes out in index order, although index 2's lines come first.
            Assert.Equal(new uint[] { 1, 2 }, parser.Data.Select(point => point.Index));
            GpsData second = parser.Data[1];
            Assert.Equal(51.2, second.Latitude);
            Assert.Equal(7.1, second.Longitude);
            Assert.Equal(3.5, second.Level);
            Assert.Equal(400u, second.Frequency);
            // The leak is index 2 with level 3.5 over 1.5; the louder levels 9.0, 8.0 and 9.5
            // belong to indices not in Data and are not chosen.
            Assert.Same(second, parser.Leak);
            Assert.True(second.IsLeak);
            Assert.False(parser.Data[0].IsLeak);
            // The bounds cover only the two kept points: longitudes 7.0 to 7.1 and latitudes 51.1
            // to 51.2.
            Assert.Equal(7.0, parser.MinX);
            Assert.Equal(7.1, parser.MaxX);
            Assert.Equal(51.1, parser.MinY);
            Assert.Equal(51.2, parser.MaxY);
        }

        [Fact]
        public void Lines_WithoutPosition_GiveNoPointsAndNoLeak()
        {
            // Levels and frequencies without any GPS-Position line yield no point, so there is no
            // leak either.
            FileParser parser = new FileParser(new[] { "Level_1=2.0", "Frequency_1=300" });

            Assert.Empty(parser.Data);
            Assert.Null(parser.Leak);
        }
    }
}
