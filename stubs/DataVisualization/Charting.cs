// Stand-in for the WPF Toolkit's charting controls (not served by NuGet here): only the members
// that HL7000 calls. A chart keeps its series and their data but draws nothing.
using System.Collections;
using System.Collections.ObjectModel;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class Chart : Control
    {
        public Collection<LineSeries> Series { get; } = new Collection<LineSeries>();

        public Style LegendStyle { get; set; }
    }

    public class LineSeries
    {
        public object Title { get; set; }
        public string DependentValuePath { get; set; }
        public string IndependentValuePath { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public Style DataPointStyle { get; set; }
    }

    public class LineDataPoint : Control
    {
    }
}
