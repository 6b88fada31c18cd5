// Stand-in for ZedGraph (no registry serves it here). ZedGraph is a chart renderer; this plain stand-in
// has only the members that MainWindow calls. It keeps what it is given (panes, curves with their points,
// objects, titles) and draws, prints and lays out nothing, so FindNearestPaneObject finds no pane.
// XDate does its real work: an OLE Automation date.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZedGraph
{
    public enum AlignH { Left }
    public enum AlignV { Bottom }
    public enum AxisType { Linear, Date, DateAsOrdinal }
    public enum CoordType { PaneFraction }
    public enum DateUnit { Second, Minute }
    public enum FillType { None, Solid }
    public enum LegendPos { TopCenter }
    public enum PaneLayout { SingleRow }
    public enum SymbolType { None, Diamond }

    public delegate string PointValueHandler(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt);
    public delegate bool ZedMouseEventHandler(ZedGraphControl sender, MouseEventArgs e);

    public struct XDate
    {
        private double xlDate;

        public XDate(DateTime dateTime)
        {
            xlDate = dateTime.ToOADate();
        }

        public DateTime DateTime
        {
            get { return DateTime.FromOADate(xlDate); }
        }

        public void AddMilliseconds(double dMilliseconds)
        {
            xlDate += dMilliseconds / 86400000d;
        }

        public static implicit operator double(XDate xDate)
        {
            return xDate.xlDate;
        }

        public static implicit operator XDate(double xlDate)
        {
            return new XDate { xlDate = xlDate };
        }
    }

    public class Fill
    {
        public Color Color { get; set; }
        public Brush Brush { get; set; }
        public bool IsVisible { get; set; }
        public FillType Type { get; set; }

        public Fill(Color color)
        {
            Color = color;
            Type = FillType.Solid;
        }
    }

    public class FontSpec
    {
        public string Family { get; set; }
        public float Size { get; set; }
        public bool IsBold { get; set; }
        public StringAlignment StringAlignment { get; set; }
        public Fill Fill { get; } = new Fill(Color.White) { Type = FillType.None };
    }

    public class Title
    {
        public string Text { get; set; }
        public bool IsVisible { get; set; } = true;
        public FontSpec FontSpec { get; } = new FontSpec();
    }

    public class Margin
    {
        public float All { get; set; }
    }

    public class Legend
    {
        public LegendPos Position { get; set; }
    }

    public class MajorGrid
    {
        public Color Color { get; set; }
        public bool IsVisible { get; set; }
        public bool IsZeroLine { get; set; }
    }

    public class Scale
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public bool IsReverse { get; set; }
        public string Format { get; set; }
        public double MajorStep { get; set; }
        public double MinorStep { get; set; }
        public DateUnit MajorUnit { get; set; }
        public DateUnit MinorUnit { get; set; }
    }

    public class Axis
    {
        public Title Title { get; } = new Title();
        public AxisType Type { get; set; }
        public bool IsVisible { get; set; } = true;
        public Scale Scale { get; } = new Scale();
        public MajorGrid MajorGrid { get; } = new MajorGrid();
    }

    public abstract class GraphObj
    {
    }

    public class TextObj : GraphObj
    {
        public string Text { get; set; }
        public FontSpec FontSpec { get; } = new FontSpec();

        /// <summary>
        /// Only the text is kept, and the position, coordinate type and alignment are ignored,
        /// unlike ZedGraph, which stores them in the object's location.
        /// </summary>
        public TextObj(string text, double x, double y, CoordType coordType, AlignH alignH, AlignV alignV)
        {
            Text = text;
        }
    }

    public class LineObj : GraphObj
    {
        public LineObj(Color color, double x1, double y1, double x2, double y2)
        {
        }
    }

    public struct PointPair
    {
        public double X;
        public double Y;
    }

    public abstract class CurveItem
    {
        private readonly List<PointPair> points = new List<PointPair>();

        protected CurveItem(double[] x, double[] y)
        {
            for (int i = 0; i < x.Length && i < y.Length; i++)
            {
                points.Add(new PointPair { X = x[i], Y = y[i] });
            }
        }

        public PointPair this[int index]
        {
            get { return points[index]; }
        }

        public void Clear()
        {
            points.Clear();
        }
    }

    public class Line
    {
        public float Width { get; set; } = 1f;
        public bool IsVisible { get; set; } = true;
    }

    public class Symbol
    {
        public float Size { get; set; }
        public Fill Fill { get; } = new Fill(Color.White) { Type = FillType.None };
    }

    public class LineItem : CurveItem
    {
        public Line Line { get; } = new Line();
        public Symbol Symbol { get; } = new Symbol();

        public LineItem(double[] x, double[] y) : base(x, y)
        {
        }
    }

    public class GraphPane
    {
        public Legend Legend { get; } = new Legend();
        public Axis XAxis { get; } = new Axis();
        public Axis YAxis { get; } = new Axis();
        public bool IsBoundedRanges { get; set; }
        public List<CurveItem> CurveList { get; } = new List<CurveItem>();
        public List<GraphObj> GraphObjList { get; } = new List<GraphObj>();

        /// <summary>
        /// The label, color and symbol type are dropped here, while ZedGraph stores them on the new
        /// LineItem.
        /// </summary>
        public LineItem AddCurve(string label, double[] x, double[] y, Color color, SymbolType symbolType)
        {
            LineItem curve = new LineItem(x, y);
            CurveList.Add(curve);
            return curve;
        }

        // No chart rectangle is laid out here, so a screen point stays as it is.
        public void ReverseTransform(PointF ptF, out double x, out double y)
        {
            x = ptF.X;
            y = ptF.Y;
        }
    }

    public class MasterPane
    {
        public Fill Fill { get; set; }
        public Margin Margin { get; } = new Margin();
        public float InnerPaneGap { get; set; }
        public Title Title { get; } = new Title();
        public List<GraphPane> PaneList { get; } = new List<GraphPane>();
        public List<GraphObj> GraphObjList { get; } = new List<GraphObj>();

        public void Add(GraphPane pane)
        {
            PaneList.Add(pane);
        }

        /// <summary>
        /// Empty here, while ZedGraph arranges the panes' rectangles in the chosen layout.
        /// </summary>
        public void SetLayout(Graphics g, PaneLayout paneLayout)
        {
        }

        /// <summary>
        /// The real ZedGraph method returns a bool and hit-tests panes, curves and objects; this
        /// stub returns nothing and always gives a null pane, a null object and index -1.
        /// </summary>
        public void FindNearestPaneObject(PointF mousePt, Graphics g, out GraphPane pane, out object nearestObj, out int index)
        {
            pane = null;
            nearestObj = null;
            index = -1;
        }
    }

    public class ZedGraphControl : UserControl
    {
        public MasterPane MasterPane { get; } = new MasterPane();
        public bool IsSynchronizeYAxes { get; set; }

        public event PointValueHandler PointValueEvent;
        public event ZedMouseEventHandler MouseDownEvent;

        /// <summary>
        /// Does nothing here, whereas ZedGraph recalculates the axis scale ranges from the curve
        /// data.
        /// </summary>
        public void AxisChange()
        {
        }

        /// <summary>
        /// Empty here, while ZedGraph shows a print dialog and prints the chart.
        /// </summary>
        public void DoPrint()
        {
        }

        public void DoPageSetup()
        {
        }

        public void DoPrintPreview()
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (MouseDownEvent != null && MouseDownEvent(this, e))
            {
                return;
            }
            base.OnMouseDown(e);
        }
    }
}
