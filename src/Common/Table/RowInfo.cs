using System.Collections.Generic;

namespace Common.Table
{
    /// <summary>
    /// The values of one table row: one list per column type, holding the values of the columns
    /// of that type in column order.
    /// </summary>
    public class RowInfo
    {
        public List<int> IntDataList { get; set; }
        public List<long> LongDataList { get; set; }
        public List<float> FloatDataList { get; set; }
        public List<double> DoubleDataList { get; set; }
        public List<string> StringDataList { get; set; }
        public List<int[]> IntArrayDataList { get; set; }
        public List<long[]> LongArrayDataList { get; set; }
        public List<string[]> StringArrayDataList { get; set; }
    }
}
