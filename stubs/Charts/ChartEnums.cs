// Stand-ins for the rendering-mode enums of two chart libraries for .NET CF that the HMI's plot widgets set:
// AmcLib.Graph.RTDataGraph (RealTimePlot) and Quinn-Curtis QCChart2D (HistPlot). The AmcLib values match the plain
// numbers other copies of the same designer code assign (PreRenderingMode = 2, RenderingMode = 0, ResizeMode = 2).
namespace AmcLib.Graph.RTDataGraph
{
    public enum PreRenderingModes { All = 2 }
    public enum RenderingModes { Frequently = 0 }
    public enum ResizeModes { OptimizeQuality = 2 }
}

namespace QCChart2D
{
    public enum PreRenderingMode { Graphic, ChartAndGraphic }
    public enum RenderingModes { Async }
}
