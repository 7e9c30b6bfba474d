// Stand-in for the LiveCharts chart library, which no package registry serves.
// Only what the program uses: ChartValues, a list of chart values.
using System.Collections.Generic;

namespace LiveCharts
{
    public class ChartValues<T> : List<T> { }

    namespace Configurations { }
}
