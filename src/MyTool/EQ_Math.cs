/*
 * Computes magnitude and phase curves for a chain of equalizer segments, one sample per canvas
 * pixel column, and builds WPF polylines and paths from them. Frequency runs on a three-decade log
 * axis across the width, while gain spans 48 dB and phase spans 360 degrees across the height,
 * with the midline as zero. The setPloyLine methods call EQ_lvboqi_TYPE and
 * EQ_lvboqi_TYPE_XiangWei for every column and segment, and these pick a formula from the
 * segment's type, position and bypass box. Those dispatchers set the shared Omega fields that the
 * order-based formulas read. The phase helpers carry each segment's last phase in result1, so
 * columns are evaluated left to right.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// Holds the segment settings, the per-column curve data and the reused WPF shapes. The segment
    /// count is fixed by the constructor.
    /// </summary>
    public class EQ_Math
    {
        /// <summary>
        /// Used to tell the last segment (ALLduan - 1) from the middle ones in multi-segment mode.
        /// </summary>
        public int ALLduan;//实际的段数
        /// <summary>
        /// Canvas size in pixels. Every coordinate conversion divides by one of these, so both must
        /// be non-zero before any conversion or drawing call, or the results become infinite or
        /// NaN.
        /// </summary>
        public double canvas_ActualWidth;
        public double canvas_ActualHeight;
        /// <summary>
        /// Fill colour of the single-segment area built by setPloyLine_one and ChangePloy_one,
        /// applied at 20 percent opacity.
        /// </summary>
        public Color LineColor;
        /// <summary>
        /// Indexed by segment number. EQduan_Hz is passed to XForHZ, so it holds a canvas x.
        /// EQduan_Boost is passed to YFordb, so it holds a canvas y offset. EQduan_Q and
        /// EQduan_type are used as they are.
        /// </summary>
        public List<EQ_duan> EQ_duan_list = new List<EQ_duan>();//每段的参数
        /// <summary>
        /// Per segment and per column, the magnitude as a y offset from the midline. Each
        /// setPloyLine variant writes the columns it covers.
        /// </summary>
        public List<double[]> All_Y = new List<double[]>();//总y
        /// <summary>
        /// Per segment and per column, the phase as a y offset on the 360 degree scale. Only
        /// setPloyLine writes it.
        /// </summary>
        public List<double[]> All_Y_XiangWei = new List<double[]>();//总y
        /// <summary>
        /// One settings row per segment. The dispatchers read its bypass box and the CH_bypass
        /// methods toggle its controls, so it needs an entry for every segment index before any
        /// drawing call.
        /// </summary>
        public List<Page.My_EQ> My_EQs = new List<Page.My_EQ>();//多个EQ
        /// <summary>
        /// Filled by setPloyLine2 and copied into polyline by ChangePolyline.
        /// </summary>
        private List<Point> testlist=new List<Point>();//鼠标按下时画的折线 用来修改为多段
        /// <summary>
        /// Filled by setPloyLine_one2. ChangePloy_one appends a closing baseline point to it.
        /// </summary>
        private List<Point> testlist_one=new List<Point>();//鼠标按下时画的折线 用来修改为1段

        /// <summary>
        /// Summed magnitude curve. After setPloyLine, its Points is the collection field itself.
        /// </summary>
        public Polyline polyline=new Polyline { StrokeThickness=2};//all图显示线模型
        /// <summary>
        /// Summed phase curve, held as a group of separate figures so that a wrap at ±180 degrees
        /// is not joined by a vertical stroke.
        /// </summary>
        public Path polyline_XiangWei = new Path { StrokeThickness = 2 };//all 图相位显示线模型
        /// <summary>
        /// Filled area under one segment's magnitude curve.
        /// </summary>
        public Path path = new Path();
        /// <summary>
        /// One point per pixel column, where the index equals x. The arrays start with 1920 entries
        /// and fitWidth grows them for wider canvases, never shrinking them.
        /// </summary>
        public Point[] allpoint = new Point[1920];
        public Point[] allpoint_XiangWei = new Point[1920];
        public Point[] allpoint2 = new Point[1920];
        /// <summary>
        /// Ratio of the current column's frequency to the segment's corner frequency, with its
        /// powers up to 8. The two dispatchers set these before calling a formula. The order-based
        /// magnitude and phase methods read only these fields, so called alone they reflect
        /// whichever column and segment the last dispatcher call used.
        /// </summary>
        public double Omega;
        public double Omega2;
        public double Omega3;
        public double Omega4;
        public double Omega5;
        public double Omega6;
        public double Omega7;
        public double Omega8;
        /// <summary>
        /// Reused across redraws. setPloyLine clears it at the start and then assigns it to
        /// polyline.Points.
        /// </summary>
        private PointCollection collection = new PointCollection();//绘图
        private PointCollection collection_XiangWei = new PointCollection();//绘图相位
        /// <summary>
        /// Pools of 1920 objects built once in the constructor. setPloyLine uses entry k for the
        /// k-th phase figure it creates, and a figure can only start at a new column.
        /// </summary>
        private List<PointCollection> collection_XiangWeis =new List<PointCollection>();//绘图相位画相位折线显示线
        /// <summary>
        /// Corner frequency and column frequency from the latest dispatcher call. Returnnum_L also
        /// reads Hz2.
        /// </summary>
        private double Hz2,f2;
        private List<PathFigure> pathfs = new List<PathFigure>();
        private List<PolyLineSegment> polylines = new List<PolyLineSegment>();
        private List<PathGeometry> pathgs = new List<PathGeometry>();
        private double result2;
        public bool[] Thumbs_Save = new bool[10];
        private PointCollection collection2 = new PointCollection();
        /// <summary>
        /// Last phase computed for each segment, in radians, indexed by segment number. The phase
        /// helpers compare against it to detect atan jumps. Zero means no previous value. Its fixed
        /// length of 10 means segment indices must stay below 10.
        /// </summary>
        private double[] result1 = new double[10];//记录上次相位

        /// <summary>
        /// Creates per-segment curve arrays and settings for duan segments, then fills the
        /// phase-figure pools. My_EQs is left empty here.
        /// </summary>
        public EQ_Math(int duan) 
        {
            
            for (int i = 0; i < duan; i++)
            {
                All_Y.Add(new double[1920]);
                All_Y_XiangWei.Add(new double[1920]);
                EQ_duan_list.Add(new EQ_duan());
            }
            ALLduan = duan;
            // The pool size does not depend on the segment count, because setPloyLine opens at
            // most one new figure per column.
            for (int i=0;i<1920;i++)
            {
                collection_XiangWeis.Add(new PointCollection());
                pathfs.Add(new PathFigure());
                polylines.Add(new PolyLineSegment());
                pathgs.Add(new PathGeometry());
            }
        }
        /// <summary>
        /// Converts a y offset from the midline to degrees. The full height spans 360 degrees, up
        /// is positive, and the result is rounded to 0.1. Example: height 480 and y = -120 give 90.
        /// </summary>
        public double YForDegrees(double y)//计算Y的度数
        {
            double dTmp;
            dTmp =Math.Round( -y * 360 / canvas_ActualHeight ,1);
            return dTmp;
        }
        /// <summary>
        /// Inverse of YForDegrees; the argument is taken in degrees. Example: height 480 and 90
        /// degrees give -120.
        /// </summary>
        public double DegreesForY(double dB)//将度数转换为y高度
        {
            double y;
            y= Math.Round((double)(-dB * canvas_ActualHeight / 360),1);
            return y;
        }

        /// <summary>
        /// The full height spans 48 dB, so the midline is 0 dB and the edges are ±24 dB. Example:
        /// height 480 and +12 dB give -120, above the midline.
        /// </summary>
        public double dBForY(double dB)//将dB转换为y高度
        {
            double y;
            y =  Math.Round( (double)(-dB * canvas_ActualHeight / 48) , 1);
            return y;
        }

        /// <summary>
        /// Inverse of dBForY. Example: height 480 and y = -120 give 12 dB.
        /// </summary>
        public double YFordb(double y)//计算y的dB
        {
            return Math.Round(-y * 48 / canvas_ActualHeight , 1);
        }

        /// <summary>
        /// Maps a frequency to x on a log axis with canvas_ActualWidth/3 pixels per decade, so the
        /// width covers three decades. x = 0 is where log10(HZ) equals the constant. Zero or
        /// negative input gives a non-finite result from Log10.
        /// </summary>
        public double HzForX(double HZ)//计算X
        {
            double Hz = 0;
            
            
            Hz = (Math.Log10(HZ) - 1.3010299956639813) * (canvas_ActualWidth/3);
            return Hz;
        }

        /// <summary>
        /// Inverse of HzForX: each canvas_ActualWidth/3 pixels multiply the frequency by 10.
        /// Example: with width 900, moving from x to x + 300 gives ten times the frequency.
        /// </summary>
        public double XForHZ(double X)//计算频率HZ
        {
            double HZ = 0;
           
            HZ = Math.Pow(10, X*3 / canvas_ActualWidth + 1.3010299956639813);
            return HZ;
        }

        //画布宽过数组时（全高清及更宽的窗口）加长数组
        private void fitWidth()
        {
            int n = (int)canvas_ActualWidth + 1;
            if (n <= allpoint.Length) return;
            Array.Resize(ref allpoint, n);
            Array.Resize(ref allpoint_XiangWei, n);
            Array.Resize(ref allpoint2, n);
            // Array.Resize places a new array in the local variable. Storing it back in the list
            // is what lets later indexing see the larger array.
            for (int j = 0; j < All_Y.Count; j++)
            {
                double[] y = All_Y[j], xiangwei = All_Y_XiangWei[j];
                Array.Resize(ref y, n);
                Array.Resize(ref xiangwei, n);
                All_Y[j] = y;
                All_Y_XiangWei[j] = xiangwei;
            }
        }

        /// <summary>
        /// Recomputes each segment's magnitude and phase for every column, sums them, and rebuilds
        /// polyline and polyline_XiangWei. Here duan is the number of segments to sum, counting
        /// from index 0, and it must not exceed the count given to the constructor.
        /// </summary>
        public void setPloyLine(int duan)
        {
            fitWidth();
            // A new group is made on each call, while the geometries placed in it come from the
            // reused pools.
            GeometryGroup geometryGroup2 = new GeometryGroup();
            int pathnum = 0;
            
            collection.Clear();
            collection_XiangWei.Clear();
            // Empties the pooled objects from the previous call, so figures can be filled again
            // starting from index 0.
            for (int i = 0; i < 1920; i++)
            {
                collection_XiangWeis[i].Clear();
                polylines[i].Points.Clear();
                pathfs[i].Segments.Clear();
                pathgs[i].Figures.Clear();
            }
            // Covers (int)width + 1 columns, and x equals the column index.
            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double jishu = 0;//记录当前点总y值
                double xiangwei = 0;//记录当前点总相位

                // Gains are summed as y offsets, and because dBForY is linear this equals summing
                // decibels. Example at height 480: two +6 dB segments give -60 each, -120 in
                // total, which is drawn at 240 - 120 = 120.
                for (int j = 0; j < duan; j++)//将所有滤波器的y相加
                {
                    // The phase dispatcher sets the shared Omega fields again itself, so computing
                    // magnitude first does not change either value.
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    All_Y_XiangWei[j][i] = EQ_lvboqi_TYPE_XiangWei(i, j);
                    jishu = jishu + All_Y[j][i] ;
                    xiangwei = xiangwei + All_Y_XiangWei[j][i];
                }
                allpoint[i].X = i;
                allpoint_XiangWei[i].X = i;
                // The midline is zero, so half the height is added to turn the offset into a
                // canvas y.
                jishu = jishu + canvas_ActualHeight / 2;
                // The summed phase is turned back into degrees and folded once into -180..180.
                // Example: 170 + 30 = 200 becomes -160. A sum beyond ±540 stays outside that range
                // after the single fold.
                double c=YForDegrees(xiangwei);
                if(c>180)
                {
                    c -= 360;
                }
                else if(c<-180)
                {
                    c += 360;
                }
                xiangwei =DegreesForY(c);
                xiangwei = xiangwei + canvas_ActualHeight / 2;
                allpoint[i].Y = jishu;
                allpoint_XiangWei[i].Y = xiangwei;
                // left and right are the phases, in degrees, of the previous and the current
                // column. At column 0, left stays 0.
                double left= 0, right = 0;
                if (i!=0)
                {
                    left = YForDegrees(allpoint_XiangWei[i-1].Y- canvas_ActualHeight / 2);
                }
                right = YForDegrees(allpoint_XiangWei[i].Y - canvas_ActualHeight / 2);
                collection.Add(allpoint[i]);
                collection_XiangWei.Add(allpoint_XiangWei[i]);
                // Column 0 only sets the start point of the first figure. That point is not added
                // to the figure's point list.
                if (i == 0)
                {
                    pathfs[pathnum].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (right > 0 && left < 0 && Math.Abs(right - left) > 340)
                {
                    polylines[pathnum].Points = collection_XiangWeis[pathnum];
                    pathfs[pathnum].Segments.Add(polylines[pathnum]);
                    pathgs[pathnum].Figures.Add(pathfs[pathnum]);
                    geometryGroup2.Children.Add(pathgs[pathnum]);
                    pathnum++;
                    pathfs[pathnum].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if (right < 0 && left > 0 && Math.Abs(right - left) > 340)
                {
                    polylines[pathnum].Points = collection_XiangWeis[pathnum];
                    pathfs[pathnum].Segments.Add(polylines[pathnum]);
                    pathgs[pathnum].Figures.Add(pathfs[pathnum]);
                    geometryGroup2.Children.Add(pathgs[pathnum]);
                    pathnum++;
                    pathfs[pathnum].StartPoint = new Point(allpoint_XiangWei[i].X, allpoint_XiangWei[i].Y);
                }
                else if(i == (int)canvas_ActualWidth)
                {
                    collection_XiangWeis[pathnum].Add(allpoint_XiangWei[i]);
                    polylines[pathnum].Points = collection_XiangWeis[pathnum];
                    pathfs[pathnum].Segments.Add(polylines[pathnum]);
                    pathgs[pathnum].Figures.Add(pathfs[pathnum]);
                    geometryGroup2.Children.Add(pathgs[pathnum]);
                }
                else
                {
                    collection_XiangWeis[pathnum].Add(allpoint_XiangWei[i]);
                }
                
            }
            // Both curves are clipped to the canvas rectangle, so parts beyond ±24 dB or ±180
            // degrees are not drawn outside it.
            polyline.Points = collection;
            polyline_XiangWei.Data = geometryGroup2;
            Rect rect = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rectangleGeometry = new RectangleGeometry(rect);
            polyline.Clip = rectangleGeometry;
            polyline_XiangWei.Clip = rectangleGeometry;
        }
        /// <summary>
        /// Magnitude-only form of setPloyLine. It stores the summed points in testlist and leaves
        /// every shape, the phase data and All_Y_XiangWei untouched. ChangePolyline then moves the
        /// points into polyline.
        /// </summary>
        public void setPloyLine2(int duan)
        {
            fitWidth();
            testlist.Clear();
            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double jishu = 0;//记录当前点总y值

                for (int j = 0; j < duan; j++)//将所有滤波器的y相加
                {
                    All_Y[j][i] = EQ_lvboqi_TYPE(i, j);
                    jishu = jishu + All_Y[j][i];
                }
                allpoint[i].X = i;
                jishu = jishu + canvas_ActualHeight / 2;
                allpoint[i].Y = jishu;
                testlist.Add(allpoint[i]);
            }
        }
        /// <summary>
        /// After setPloyLine, polyline.Points is the collection field, so this clears and refills
        /// that same object. If setPloyLine2 has not run, testlist is empty and the curve is left
        /// empty.
        /// </summary>
        public void ChangePolyline()
        {
            
            polyline.Points.Clear();
            for (int i = 0; i < testlist.Count; i++)
            {
                polyline.Points.Add(testlist[i]);     
            }
            Rect rect = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rectangleGeometry = new RectangleGeometry(rect);
            polyline.Clip = rectangleGeometry;
        }

        /// <summary>
        /// Builds the filled area for a single segment. Here duan is a segment index, not a count.
        /// It writes All_Y for that segment only and replaces path.Data, path.Fill and path.Clip.
        /// </summary>
        public void setPloyLine_one(int duan)
        {
            fitWidth();
            collection2.Clear();
            // Uses allpoint2, so the summed points in allpoint are not disturbed.
            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double jishu = 0;//记录当前点总y值
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                jishu = jishu + All_Y[duan][i];
                allpoint2[i].X = i;
                jishu = jishu + canvas_ActualHeight / 2;
                allpoint2[i].Y = jishu;
                collection2.Add(allpoint2[i]);
                
               
            }
            PolyLineSegment polyline2 = new PolyLineSegment();
            PathFigure pathf = new PathFigure();
            PathGeometry pathg = new PathGeometry();
            SolidColorBrush brush = new SolidColorBrush();

            // The polygon closes back to a baseline: points run left to right, one extra point
            // sits at the right edge, and the figure starts at the left edge on the same baseline.
            if(Uesr.IsEQ7_NoHL())
            {
                collection2.Add(new Point(canvas_ActualWidth, canvas_ActualHeight /2));
                polyline2.Points = collection2;
                pathf.StartPoint = new Point(0, canvas_ActualHeight /2);
            }else
            {
                // In multi-segment mode, the first and last segments close along the bottom edge,
                // so the fill covers everything under their curve. Middle segments close along the
                // 0 dB midline, which fills only between the curve and the midline.
                if (duan == 0 || duan == ALLduan - 1)
                {
                    collection2.Add(new Point(canvas_ActualWidth, canvas_ActualHeight));
                    polyline2.Points = collection2;
                    pathf.StartPoint = new Point(0, canvas_ActualHeight);
                }
                else
                {
                    collection2.Add(new Point(canvas_ActualWidth, canvas_ActualHeight /2));
                    polyline2.Points = collection2;
                    pathf.StartPoint = new Point(0, canvas_ActualHeight /2);
                }
            }
            pathf.Segments.Add(polyline2);
            pathg.Figures.Add(pathf);
            path.Data=pathg;
            brush.Color = LineColor;
            // The 0.2 opacity lets the summed curve and the other areas show through the fill.
            brush.Opacity = 0.2;
            path.Fill=brush;
            Rect rect = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rectangleGeometry = new RectangleGeometry(rect);
            path.Clip = rectangleGeometry;
        }

        /// <summary>
        /// Computes one segment's curve into testlist_one without touching any shape.
        /// ChangePloy_one then builds the fill from it.
        /// </summary>
        public void setPloyLine_one2(int duan)
        {
            fitWidth();
            testlist_one.Clear();
            for (int i = 0; i <= canvas_ActualWidth; i++)
            {
                double jishu = 0;//记录当前点总y值
                All_Y[duan][i] = EQ_lvboqi_TYPE(i, duan);
                jishu = jishu + All_Y[duan][i];
                allpoint2[i].X = i;
                jishu = jishu + canvas_ActualHeight / 2;
                allpoint2[i].Y = jishu;
                testlist_one.Add(allpoint2[i]);
            }
            
        }
        /// <summary>
        /// Builds the same filled area as setPloyLine_one, but from testlist_one. The baseline
        /// depends only on whether duan is the first or last index, not on Uesr.IsEQ7_NoHL(). The
        /// closing point is appended to testlist_one itself, so each call adds another one unless
        /// setPloyLine_one2 refills the list first.
        /// </summary>
        public void ChangePloy_one(int duan)
        {
            PolyLineSegment polyline2 = new PolyLineSegment();
            PathFigure pathf = new PathFigure();
            PathGeometry pathg = new PathGeometry();
            SolidColorBrush brush = new SolidColorBrush();
           
            if (duan == 0||duan==ALLduan-1)
            {
                testlist_one.Add(new Point(canvas_ActualWidth, canvas_ActualHeight));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    polyline2.Points.Add(testlist_one[i]);
                }
                pathf.StartPoint = new Point(0, canvas_ActualHeight);
            }
            else
            {
                testlist_one.Add(new Point(canvas_ActualWidth, canvas_ActualHeight / 2));
                for (int i = 0; i < testlist_one.Count; i++)
                {
                    polyline2.Points.Add(testlist_one[i]);
                }
                pathf.StartPoint = new Point(0, canvas_ActualHeight / 2);
            }
            
            pathf.Segments.Add(polyline2);
            pathg.Figures.Add(pathf);
            path.Data = pathg;
            brush.Color = LineColor;
            brush.Opacity = 0.2;
            path.Fill = brush;
            Rect rect = new Rect(0, 0, canvas_ActualWidth, canvas_ActualHeight);
            RectangleGeometry rectangleGeometry = new RectangleGeometry(rect);
            path.Clip = rectangleGeometry;
        }

        /// <summary>
        /// Returns one segment's magnitude at column i as a y offset from the midline. First it
        /// stores the corner frequency, the column frequency, and Omega = f2/Hz2 with its powers in
        /// the shared fields. Bypassed segments, all-pass types and types that match no branch
        /// return 0, meaning flat.
        /// </summary>
        public double EQ_lvboqi_TYPE(int i, int duan)//共用端与末端共用
        {

            // EQduan_Hz is a canvas x and is turned into the corner frequency here. Example: when
            // it equals the column x, Omega is 1 at that column.
            Hz2 = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas_ActualWidth);
            Omega = f2/Hz2;
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);



            // In this mode every segment uses the EQ_Type_EQ7 list, and there is no special first
            // or last segment.
            if (Uesr.IsEQ7_NoHL())
            {
                // IsChecked is a nullable bool, so an indeterminate box counts as not bypassed.
                if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                {
                    return 0;//ok
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Peaking)///Peaking
                {
                    return Peaking(i, duan);
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Tone_Low)////Tone Low Shelf
                {
                    return Tone_Low_Shelf(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Tone_High)///Tone High Shelf
                {
                    return Tone_high_Shelf(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.AP1)///ALLPASS 1
                {
                    return 0;
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.AP2)///ALLPASS 2
                {
                    return 0;
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.General_Low)///general 2阶低通 
                {
                    return General_low(i, duan);
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.General_High)///general 2阶高通 
                {
                    return General_high(i, duan);
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Butterworth_Low)///Butterworth 2阶低通 
                {
                    return Butterworth_Low_Shelf(i, duan);
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Butterworth_High)///Butterworth 2阶高通 
                {
                    return Butterworth_high_Shelf(i, duan);
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.bessel_low)///bessel 2阶低通 
                {
                    return bessel_low(i, duan);
                }else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.bessel_high)///bessel 2阶高通 
                {
                    return bessel_high(i, duan);
                }
                return 0;
            }
            else
            {
                // Otherwise, the first segment takes high-pass types and the last takes low-pass
                // types from the EQ_Type list. With a single segment, index 0 is also ALLduan - 1,
                // so the low-pass branch is taken.
                if (duan == 0 || duan == ALLduan - 1)//选择了多段模式，第一段设置为高通 末端端口设置为低通
                {
                    if (duan == ALLduan - 1)//末段 低通
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                        {
                            return 0;//ok
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth)///Butterworth
                        {
                            // The second argument is the filter order, not the segment index.
                            // These methods take the frequency ratio from the shared Omega fields.
                            return tongyong_Butterworth_Low(i, 2);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Bessel)////bessel
                        {
                            return tongyong_bessel_low(i, 2);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley)///lnkwitz-Riley
                        {
                            return tongyong_lnkwtz_low(i, 2);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_3)///Butterworth 3阶低通
                        {
                            return tongyong_Butterworth_Low(i, 3);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_4)///Butterworth 4阶低通
                        {
                            return tongyong_Butterworth_Low(i, 4);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_4)///bessel 4阶低通
                        {
                            return tongyong_bessel_low(i, 4);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_4)///lnkwitz-Riley 4阶低通
                        {
                            return tongyong_lnkwtz_low(i, 4);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_6)///Butterworth 6阶低通
                        {
                            return tongyong_Butterworth_Low(i, 6);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_8)///Butterworth 8阶低通
                        {
                            return tongyong_Butterworth_Low(i, 8);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_8)///bessel 8阶低通
                        {
                            return tongyong_bessel_low(i, 8);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_8)///lnkwitz-Riley 8阶低通
                        {
                            return tongyong_lnkwtz_low(i, 8);
                        }
                    }
                    else//首段高通
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                        {
                            return 0;//ok
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth)///Butterworth
                        {
                            return tongyong_Butterworth_high(i, 2);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Bessel)////bessel
                        {
                            return tongyong_bessel_high(i, 2);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley)///lnkwitz-Riley
                        {
                            return tongyong_lnkwtz_high(i, 2);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_3)///Butterworth 3阶高通
                        {
                            return tongyong_Butterworth_high(i, 3);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_4)///Butterworth 4阶高通
                        {
                            return tongyong_Butterworth_high(i, 4);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_4)///bessel 4阶高通
                        {
                            return tongyong_bessel_high(i, 4);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_4)///lnkwitz-Riley 4阶高通
                        {
                            return tongyong_lnkwtz_high(i, 4);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_6)///Butterworth 6阶高通
                        {
                            return tongyong_Butterworth_high(i, 6);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_8)///Butterworth 8阶高通
                        {
                            return tongyong_Butterworth_high(i, 8);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_8)///bessel 8阶高通
                        {
                            return tongyong_bessel_high(i, 8);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_8)///lnkwitz-Riley 8阶高通
                        {
                            return tongyong_lnkwtz_high(i, 8);
                        }
                    }
                   
                }
                else//其他部分
                {

                    // Middle segments use formulas that take the segment index and compute their
                    // own frequency ratio from its settings.
                    if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                    {
                        return 0;//ok
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Peaking)///Peaking
                    {
                        return Peaking(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Tone_Low)////Tone Low Shelf
                    {
                        return Tone_Low_Shelf(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Tone_High)///Tone High Shelf
                    {
                        return Tone_high_Shelf(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.AP1)///ALLPASS 1
                    {
                        return 0;
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.AP2)///ALLPASS 2
                    {
                        return 0;
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.General_Low)///general 2阶低通 
                    {
                        return General_low(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.General_High)///general 2阶高通 
                    {
                        return General_high(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_Low)///Butterworth 2阶低通 
                    {
                        return Butterworth_Low_Shelf(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_High)///Butterworth 2阶高通 
                    {
                        return Butterworth_high_Shelf(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_low)///bessel 2阶低通 
                    {
                        return bessel_low(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_high)///bessel 2阶高通 
                    {
                        return bessel_high(i, duan);
                    }
                }
                    // Reached when a first or last segment's type is outside its list, which gives
                    // flat 0.
                    return 0;
            }
          
        }

        /// <summary>
        /// When column index i is below Hz2 (the corner frequency from the latest dispatcher call),
        /// a positive num is lowered by 180. Otherwise num is returned unchanged. jieshu is not
        /// read.
        /// </summary>
        public double Returnnum_L(int i,double num,int jieshu)
        {
            if (i < Hz2)
            {
                if (num > 0)
                {
                    num -= 180;
                }
                return num;
            }
            else
            {
                return num;
            }
        }
        /// <summary>
        /// Phase counterpart of EQ_lvboqi_TYPE, with the same branching, returning phase as a y
        /// offset on the 360 degree scale. Unlike the magnitude dispatcher, all-pass types produce
        /// a curve here. Every phase formula reads the shared Omega fields set at the top. Most
        /// phase methods update result1 for the segment, so one segment's columns must arrive in
        /// increasing order.
        /// </summary>
        public double EQ_lvboqi_TYPE_XiangWei(int i, int duan)//共用端与末端共用
        {

            Hz2 = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            f2 = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas_ActualWidth);
            Omega = f2 / Hz2;
            Omega2 = Math.Pow(Omega, 2);
            Omega3 = Math.Pow(Omega, 3);
            Omega4 = Math.Pow(Omega, 4);
            Omega5 = Math.Pow(Omega, 5);
            Omega6 = Math.Pow(Omega, 6);
            Omega7 = Math.Pow(Omega, 7);
            Omega8 = Math.Pow(Omega, 8);



            // Each type maps to the phase method matching its magnitude formula. The 2nd-order
            // Butterworth and Bessel types reuse the order-based phase methods with order 2.
            if (Uesr.IsEQ7_NoHL())
            {
                if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                {
                    return 0;//ok
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Peaking)///Peaking
                {
                    return Peaking_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Tone_Low)////Tone Low Shelf
                {
                    return Low_Shelf_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Tone_High)///Tone High Shelf
                {
                    return High_Shelf_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.AP1)///ALLPASS 1
                {
                    return ALLPASS1_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.AP2)///ALLPASS 2
                {
                    return ALLPASS2_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.General_Low)///general 2阶低通 
                {
                    return general_low_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.General_High)///general 2阶高通 
                {
                    return general_high_XiangWei(i, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Butterworth_Low)///Butterworth 2阶低通 
                {
                    return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.Butterworth_High)///Butterworth 2阶高通 
                {
                    return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.bessel_low)///bessel 2阶低通 
                {
                    return tongyong_bessel_low_XiangWei(i, 2, duan);
                }
                else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type_EQ7.bessel_high)///bessel 2阶高通 
                {
                    return tongyong_bessel_high_XiangWei(i, 2, duan);
                }

                return 0;
            }
            else
            {
                // Same first/last split as the magnitude dispatcher. The segment index is passed
                // along with the order because the phase helpers use it to reach result1.
                if (duan == 0 || duan == ALLduan - 1)//选择了多段模式，第一段设置为高通 末端端口设置为低通
                {
                    if (duan == ALLduan - 1)//末段 低通
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                        {
                            return 0;//ok
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth)///Butterworth
                        {
                            return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Bessel)////bessel
                        {
                            return tongyong_bessel_low_XiangWei(i, 2, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley)///lnkwitz-Riley
                        {
                            return tongyong_lnkwtz_low_XiangWei(i, 2, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_3)///Butterworth 3阶低通
                        {
                            return tongyong_Butterworth_Low_XiangWei(i, 3, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_4)///Butterworth 4阶低通
                        {
                            return tongyong_Butterworth_Low_XiangWei(i, 4, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_4)///bessel 4阶低通
                        {
                            return tongyong_bessel_low_XiangWei(i, 4, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_4)///lnkwitz-Riley 4阶低通
                        {
                            return tongyong_lnkwtz_low_XiangWei(i, 4, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_6)///Butterworth 6阶低通
                        {
                            return tongyong_Butterworth_Low_XiangWei(i, 6, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_8)///Butterworth 8阶低通
                        {
                            return tongyong_Butterworth_Low_XiangWei(i, 8, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_8)///bessel 8阶低通
                        {
                            return tongyong_bessel_low_XiangWei(i, 8, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_8)///lnkwitz-Riley 8阶低通
                        {
                            return tongyong_lnkwtz_low_XiangWei(i, 8, duan);
                        }
                    }
                    else//首段高通
                    {
                        if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                        {
                            return 0;//ok
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth)///Butterworth
                        {
                            return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Bessel)////bessel
                        {
                            return tongyong_bessel_high_XiangWei(i, 2, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley)///lnkwitz-Riley
                        {
                            return tongyong_lnkwtz_high_XiangWei(i, 2, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_3)///Butterworth 3阶高通
                        {
                            return tongyong_Butterworth_high_XiangWei(i, 3, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_4)///Butterworth 4阶高通
                        {
                            return tongyong_Butterworth_high_XiangWei(i, 4, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_4)///bessel 4阶高通
                        {
                            return tongyong_bessel_high_XiangWei(i, 4, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_4)///lnkwitz-Riley 4阶高通
                        {
                            return tongyong_lnkwtz_high_XiangWei(i, 4, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_6)///Butterworth 6阶高通
                        {
                            return tongyong_Butterworth_high_XiangWei(i, 6, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_8)///Butterworth 8阶高通
                        {
                            return tongyong_Butterworth_high_XiangWei(i, 8, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_8)///bessel 8阶高通
                        {
                            return tongyong_bessel_high_XiangWei(i, 8, duan);
                        }
                        else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Linkwitz_Riley_8)///lnkwitz-Riley 8阶高通
                        {
                            return tongyong_lnkwtz_high_XiangWei(i, 8, duan);
                        }
                    }

                }
                else//其他部分
                {

                    if (My_EQs[duan].bypass.IsChecked == true)  //旁路
                    {
                        return 0;//ok
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Peaking)///Peaking
                    {

                        return Peaking_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Tone_Low)////Tone Low Shelf
                    {
                        return Low_Shelf_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Tone_High)///Tone High Shelf
                    {
                        return High_Shelf_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.AP1)///ALLPASS 1
                    {
                        return ALLPASS1_XiangWei(i, duan);

                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.AP2)///ALLPASS 2
                    {
                        return ALLPASS2_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.General_Low)///general 2阶低通 
                    {
                        return general_low_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.General_High)///general 2阶高通 
                    {
                        return general_high_XiangWei(i, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_Low)///Butterworth 2阶低通 
                    {
                        return tongyong_Butterworth_Low_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.Butterworth_High)///Butterworth 2阶高通 
                    {
                        return tongyong_Butterworth_high_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_low)///bessel 2阶低通 
                    {
                        return tongyong_bessel_low_XiangWei(i, 2, duan);
                    }
                    else if (EQ_duan_list[duan].EQduan_type == (int)Constant.EQ_Type.bessel_high)///bessel 2阶高通 
                    {
                        return tongyong_bessel_high_XiangWei(i, 2, duan);
                    }

                }
                return 0;
            }

        }





        /// <summary>
        /// Peaking gain from |H|^2 = ((1 - fo^2)^2 + (A·fo/Q)^2) / ((1 - fo^2)^2 + (fo/(A·Q))^2).
        /// At fo = 1 the ratio is A^4, so the gain at the centre equals the boost. Far from the
        /// centre the ratio tends to 1, or 0 dB.
        /// </summary>
        public double Peaking(int i,int duan)//峰值滤波器 EQ
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas_ActualWidth);
            double fo = f / Hz;
            // A = 10^(dB/40), and the boost is read as a canvas y. Example: y = -120 on a 480 px
            // canvas is 12 dB, so A = 10^0.3, about 2.0.
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);
            double A_Q = EQ_duan_list[duan].EQduan_Q;
            double y = dBForY(10 * Math.Log10((Math.Pow(1 - Math.Pow(fo, 2), 2) + Math.Pow(A * fo / A_Q, 2)) / (Math.Pow(1 - Math.Pow(fo, 2), 2) + Math.Pow(fo / (A * A_Q), 2))));
            return dBForY(10 * Math.Log10((Math.Pow(1 - Math.Pow(fo, 2), 2) + Math.Pow(A * fo / A_Q, 2)) / (Math.Pow(1 - Math.Pow(fo, 2), 2) + Math.Pow(fo / (A * A_Q), 2))));
        }

        /// <summary>
        /// Phase of the peaking filter as the numerator angle minus the denominator angle. It reads
        /// the shared Omega rather than the local fo, so it must be reached through
        /// EQ_lvboqi_TYPE_XiangWei. It does not read or write result1.
        /// </summary>
        public double Peaking_XiangWei(int i, int duan)//峰值滤波器 相位
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas_ActualWidth);
            
            double fo = f / Hz;
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);
            double A_Q = EQ_duan_list[duan].EQduan_Q;
            double result = Math.Atan(-A/ (Omega * A_Q) / (1 - 1 / Omega2)) - Math.Atan(-1/ (A * A_Q * Omega )/ (1 - 1/ Omega2));
            // Converts to degrees and reduces modulo 360. The C# % keeps the dividend's sign, so
            // one fold brings the value into -180..180.
            result = result / 3.141592653 * 180 % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }

        /// <summary>
        /// First-order all-pass phase, -2·atan(Omega). It is 0 far below the corner, -90 degrees at
        /// Omega = 1, and approaches -180 far above. No segment settings are read.
        /// </summary>
        public double ALLPASS1_XiangWei(int i, int duan)//allpass1滤波器 相位
        {
            double result = Math.Atan(-1 * Omega / (1)) - Math.Atan((Omega) / (1));
            result = result / 3.141592653 * 180;
            result = result % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }
        /// <summary>
        /// Second-order all-pass phase using the segment Q. Where 1 - 1/Omega^2 changes sign at
        /// Omega = 1, each atan term jumps by 180 degrees. Their difference then moves from -180 to
        /// +180, which is the same angle, so the curve stays continuous.
        /// </summary>
        public double ALLPASS2_XiangWei(int i, int duan)//allpass2滤波器 相位
        {
            double A_Q = EQ_duan_list[duan].EQduan_Q;
            double result = Math.Atan(1 / (A_Q * Omega) / (1 - 1 / Omega2)) - Math.Atan((-1 / ( A_Q * Omega))/(1- 1 / Omega2));

            result = result / 3.141592653 * 180%360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            return DegreesForY(result);
        }
        /// <summary>
        /// Low-shelf phase using the same slope term as Tone_Low_Shelf. atan only returns -90..90
        /// degrees, so the raw angle jumps by half a turn wherever a denominator changes sign. That
        /// jump is undone against result1 before the value is converted to degrees.
        /// </summary>
        public double Low_Shelf_XiangWei(int i, int duan)//低频倾斜滤波器 相位
        {

            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double A_Q = EQ_duan_list[duan].EQduan_Q;
            // Example: with Q = 1 the middle term becomes 0, so shelf_S = 1/sqrt(2), about 0.707,
            // for any boost.
            double shelf_S = 1 / (Math.Sqrt((A + 1 / A) * (1 / A_Q - 1) + 2));
            double result = Math.Atan(Math.Sqrt(A) / shelf_S * A * Omega / (Math.Pow(A, 2) - A * Omega2)) - Math.Atan(Math.Sqrt(A) / shelf_S * Omega / (1 - A * Omega2));


            // Zero in result1 means there is no previous value. After construction, the first
            // column is therefore never shifted.
            if (result1[duan] != 0)
            {
                // A gap of 0.7 rad or more from the previous column is taken as an atan jump. A
                // positive value is lowered by 3.14 and a negative one raised.
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            // Stored in radians, before the degree conversion, so the next column compares values
            // in the same unit.
            result1[duan] = result;


            result = result / 3.141592653 * 180;
            result = result % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }

            // At column 0, the sign of this segment's low-shelf gain chooses where the curve
            // starts. A boost with a positive start is moved down by 180 degrees, a cut with a
            // negative start is moved up, and result1 is set to the new value.
            double result_Tongyong=YForDegrees(Tone_Low_Shelf(i, duan));
            if (i == 0)
            {
                if (result_Tongyong > 0)
                {
                    if (result > 0)
                    {
                        result -= 180;
                        result1[duan] =result*3.141592653/180;
                    }
                }else if (result_Tongyong<0)
                {
                    if (result < 0)
                    {
                        result += 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
            }

            return DegreesForY(result);
        }
        /// <summary>
        /// High-shelf phase, unwrapped against result1 in the same way as Low_Shelf_XiangWei. At
        /// column 0 it also uses the sign of Tone_Low_Shelf, but moves the start the opposite way:
        /// a positive gain lifts a negative start by 180 degrees.
        /// </summary>
        public double High_Shelf_XiangWei(int i, int duan)//高频倾斜滤波器 相位
        {
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);

            double A_Q = EQ_duan_list[duan].EQduan_Q;
            double shelf_S = 1 / (Math.Sqrt((A + 1 / A) * (1 / A_Q - 1) + 2));
            double result = Math.Atan(Math.Sqrt(A) / shelf_S * Omega / (1 - A * Omega2)) - Math.Atan(Math.Sqrt(A) / shelf_S * Omega / (A - Omega2));




            // Same 0.7 rad jump test and 3.14 shift as in the low-shelf phase.
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            result1[duan] = result;
            result = result / 3.141592653 * 180;
            result = result % 360;

            double result_Tongyong = YForDegrees(Tone_Low_Shelf(i, duan));
            if (i == 0)
            {
                if (result_Tongyong > 0)
                {
                    if (result < 0)
                    {
                        result += 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
                else if (result_Tongyong < 0)
                {
                    if (result > 0)
                    {
                        result -= 180;
                        result1[duan] = result * 3.141592653 / 180;
                    }
                }
            }




            return DegreesForY(result);

        }
        /// <summary>
        /// Second-order low-pass phase, -atan((Omega/Q) / (1 - Omega^2)). Return180L unwraps it and
        /// places its start. The value depends only on Q and Omega.
        /// </summary>
        public double general_low_XiangWei(int i, int duan)//通用2阶低通 相位
        {
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);

            double Q = EQ_duan_list[duan].EQduan_Q;
            double result = 0-Math.Atan(Omega / Q / (1 - Omega2));//正确的 2阶

            return Return180L(result, 2, i, duan);
        }
        /// <summary>
        /// Uses the same angle expression as the low-pass version. Return180H makes the difference:
        /// for order 2 it moves a negative start up by 180, so the curve begins in 0..180 degrees
        /// rather than -180..0.
        /// </summary>
        public double general_high_XiangWei(int i, int duan)//通用2阶高通 相位
        {
            double A = Math.Pow(10,YFordb(EQ_duan_list[duan].EQduan_Boost) / 40);

            double Q = EQ_duan_list[duan].EQduan_Q;
            double result = 0 - (Math.Atan(Omega / Q / (1 - Omega2)));

            return Return180H(result, 2, i, duan);
        }
        /// <summary>
        /// Second-order Bessel low-pass gain, -10·log10(r^4 + r^2 + 1), where r is column frequency
        /// over corner frequency. At r = 1 this is -10·log10(3), about -4.8 dB.
        /// </summary>
        public double bessel_low(int i, int duan)//通用2阶低通 Bessel
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double three = (Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth) / Hz, 4)+ Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth) / Hz, 2))+1;

            return dBForY(-10 * Math.Log10(three));//correct
        }
        /// <summary>
        /// Mirror of bessel_low with r replaced by 1/r. It is also about -4.8 dB at r = 1 and tends
        /// to 0 dB far above the corner.
        /// </summary>
        public double bessel_high(int i, int duan)//通用2阶高通 Bessel
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double three = (Math.Pow(Math.Pow(Math.Pow(10,1.3 + i * 3 / canvas_ActualWidth) /  Hz, 4), -1) + Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth) / Hz, -2)) + 1;

            return dBForY(-10 * Math.Log10(three));//correct
        }
        /// <summary>
        /// Second-order low-pass gain, -10·log10((1 - r^2)^2 + r^2/Q^2). At r = 1 it equals
        /// 20·log10(Q): Q = 0.707 gives about -3 dB, and Q = 2 gives about +6 dB.
        /// </summary>
        public double General_low(int i, int duan)//通用2阶低通
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            return dBForY(-10 * Math.Log10(Math.Pow((1 - Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth) / Hz, 2)), 2) + Math.Pow(Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth) / Hz, 2)/ Math.Pow(EQ_duan_list[duan].EQduan_Q, 2)));//correct
        }
        /// <summary>
        /// Same as General_low with r replaced by corner over column frequency. The same values
        /// hold at the corner, and the gain tends to 0 dB far above it.
        /// </summary>
        public double General_high(int i, int duan)//通用2阶高通
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            return dBForY(-10 * Math.Log10(Math.Pow((1 - Math.Pow(Hz / Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth), 2)), 2) + Math.Pow(Hz / Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth), 2) / Math.Pow(EQ_duan_list[duan].EQduan_Q, 2)));//correct
        }
        /// <summary>
        /// Low-shelf gain as 10·log10 of the squared numerator magnitude over the squared
        /// denominator magnitude. At fo = 0 the ratio is A^4, the full boost, and it tends to 1 (0
        /// dB) at high fo. The local result1 here is the shelf slope term and hides the field of
        /// that name inside this method.
        /// </summary>
        public double Tone_Low_Shelf(int i,int duan)//低频倾斜滤波器 
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas_ActualWidth);
            double fo = f / Hz;
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);
            double A_Q = EQ_duan_list[duan].EQduan_Q;
            double result1 = 1 / (Math.Sqrt((A + 1 / A) * (1 / A_Q - 1) + 2));
            return dBForY(10 * Math.Log10((Math.Pow(A - (Math.Pow(fo, 2)), 2) + A * Math.Pow(fo / result1, 2)) / (Math.Pow(1 / A - (Math.Pow(fo, 2)), 2) + Math.Pow(fo / result1, 2) / A)));//correct
        }

        /// <summary>
        /// High-shelf counterpart of Tone_Low_Shelf. The ratio is 1 (0 dB) at fo = 0 and tends to
        /// A^4, the full boost, at high fo.
        /// </summary>
        public double Tone_high_Shelf(int i, int duan)//高频倾斜滤波器
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3010299956639813 + i * 3 / canvas_ActualWidth);
            double fo = f / Hz;
            double A = Math.Pow(10, YFordb(EQ_duan_list[duan].EQduan_Boost)/40);
            double A_Q = EQ_duan_list[duan].EQduan_Q;
            double result1 = 1 / (Math.Sqrt((A + 1 / A) * (1 / A_Q - 1) + 2));
            return dBForY(10 * Math.Log10((Math.Pow(1 - A * (Math.Pow(fo, 2)), 2) + A * Math.Pow(fo / result1, 2)) / (Math.Pow(1 - (Math.Pow(fo, 2) / A), 2) + Math.Pow(fo / result1, 2) / A)));//correct
        }

        /// <summary>
        /// Second-order Butterworth low-pass, 20·log10(1/sqrt(1 + (f/Hz)^4)). At f = Hz this is
        /// about -3 dB, and one octave higher the gain falls by about 12 dB per octave.
        /// </summary>
        public double Butterworth_Low_Shelf(int i, int duan)//Butterworth低通滤波器
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth);
            return dBForY(Math.Log10(1 / Math.Sqrt(1 + Math.Pow((f / Hz), 4))) * 20);//correct
        }

        /// <summary>
        /// Mirror of Butterworth_Low_Shelf with the ratio inverted, giving about -3 dB at the
        /// corner and tending to 0 dB above it.
        /// </summary>
        public double Butterworth_high_Shelf(int i, int duan)//Butterworth高通滤波器
        {
            double Hz = XForHZ(EQ_duan_list[duan].EQduan_Hz);
            double f = Math.Pow(10, 1.3 + i * 3 / canvas_ActualWidth);
            return dBForY(Math.Log10(1 / Math.Sqrt(1 + Math.Pow((Hz / f), 4))) * 20);//correct
        }

        /// <summary>
        /// Butterworth low-pass gain of order jieshu, computed as -10·log10(Re^2 + Im^2) of the
        /// denominator polynomial at j·Omega. Even powers form the real part and odd powers the
        /// imaginary part. Example, order 2 at Omega = 1: the real part is 0 and the imaginary part
        /// is 1.414, giving about -3 dB. Orders other than 2, 3, 4, 6 and 8 return 0. i is not
        /// read.
        /// </summary>
        public double tongyong_Butterworth_Low(int i,int jieshu)//Butterworth低通滤波器 //顺序由低到高
        {
            if (jieshu == 2)
            {
                double three = Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.414 * Omega, 2);
                return dBForY(-10 * Math.Log10(three));//correct
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(-2 * Omega2 + 1, 2) + Math.Pow(-1 * Omega3 + Omega * 2, 2)));//correct
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega4) - 3.414 * Omega2 + 1, 2) + Math.Pow((-Omega3) * 2.613 + (Omega) * 2.613, 2)));//correct
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-1 * Omega6) + 7.46 * Omega4 - 7.46 * Omega2 + 1, 2) + Math.Pow((Omega5) * 3.86 - (Omega3) * 9.14 + (Omega) * 3.86, 2)));//correct
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8) - 13.14 * Omega6 + 25.69 * Omega4 - 13.14 * Omega2 + 1, 2) + Math.Pow((-Omega7) * 5.126 + (Omega5) * 21.85 - (Omega3) * 21.85 + (Omega) * 5.126, 2)));//correct
            }
            return 0;
        }
        /// <summary>
        /// Phase of the same polynomials, -atan(Im/Re), passed to Return180L. There the half-turn
        /// jumps of atan are undone against result1 and the start at column 0 is placed.
        /// </summary>
        public double tongyong_Butterworth_Low_XiangWei(int i,int jieshu, int duan)//滤波器相位//顺序由低到高
        {
            double result;
            if (jieshu == 2)
            {
                result =0- Math.Atan(1.414 * Omega / (1 - Omega2));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 3)
            {
                result = 0-Math.Atan((2 * Omega - Omega3) / (1 - 2 * Omega2));
                return Return180L(result,jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result =0- Math.Atan((2.613 * (Omega) - 2.613 * (Omega3)) / (1 - 3.414 * Omega2 + (Omega4)));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                result =0- Math.Atan((3.864 * (Omega) - 9.142 * (Omega3) + 3.864 * (Omega5)) / (1 - 7.464 * Omega2 + 7.464 * (Omega4) + (-Omega6)));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result =0- Math.Atan((5.126 * (Omega) - 21.85 * (Omega3) + 21.85 * (Omega5) - 5.126 * (Omega7)) / (1 - 13.14 * Omega2 + 25.69 * (Omega4) - 13.14 * (Omega6) + (Omega8)));
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }

        /// <summary>
        /// High-pass version in which every Omega power becomes its reciprocal. Omega is a ratio of
        /// two positive powers of 10, so it is never zero and the reciprocals stay finite.
        /// </summary>
        public double tongyong_Butterworth_high(int i, int jieshu)//Butterworth高通滤波器//顺序由低到高
        {
            if (jieshu == 2)
            {
                double three = Math.Pow(-1 / Omega2 + 1, 2) + Math.Pow(1.414 / Omega, 2);
                return dBForY(-10 * Math.Log10(three));//correct
            }
            else if (jieshu == 3)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(-2 * (1/Omega2) + 1, 2) + Math.Pow(-1 * (1/Omega3) + 1 / Omega * 2, 2)));//correct
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1/Omega4) - 3.414 * (1/Omega2) + 1, 2) + Math.Pow((-1/Omega3) * 2.613 + (1/Omega) * 2.613, 2)));//correct
            }
            else if (jieshu == 6)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((-1 * (1/Omega6)) + 7.46 * (1 / Omega4) - 7.46 * (1 / Omega2) + 1, 2) + Math.Pow((1/Omega5) * 3.86 - (1/Omega3) * 9.14 + (1/Omega) * 3.864, 2)));//correct
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1 / Omega8) - 13.14 * (1 / Omega6) + 25.69 * (1 / Omega4) - 13.14 * (1 / Omega2) + 1, 2) + Math.Pow((-1/Omega7) * 5.126 + (1/Omega5) * 21.85 - (1/Omega3) * 21.85 + (1/Omega) * 5.126, 2)));//correct
            }
            return 0;
        }
        /// <summary>
        /// Phase of the reciprocal polynomials, -atan(Im/Re), passed to Return180H, whose column-0
        /// window depends on the order.
        /// </summary>
        public double tongyong_Butterworth_high_XiangWei(int i, int jieshu, int duan)//滤波器相位//顺序由低到高
        {
            double result;
            if (jieshu == 2)
            {
                result = 0 - Math.Atan(-1.414 * (1 / Omega) / ((1 - 1 / Omega2)));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 3)
            {
                result = 0 - Math.Atan((-2 * (1/Omega) + 1 / Omega3) / ((1 - 2 / (Omega2))));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((-2.613 * (1 / Omega) + 2.613 / Omega3) / ((1 - 3.414 * (1 / Omega2) + 1 / Omega4)));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 6)
            {
                result = 0 - Math.Atan((-3.864  * (1 / Omega) + 9.142 * (1 / Omega3) - 3.864 * (1 / Omega5)) / ((1 - 7.464 * (1 / Omega2) + 7.464 * (1 / Omega4) - 1 / Omega6)));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((-5.126 * (1 / Omega) + 21.85 * (1 / Omega3) - 21.85 * (1 / Omega5) + 5.126 * (1 / Omega7)) / ((1 - 13.14 * (1 / Omega2) + 25.69 * (1 / Omega4) - 13.14 * (1 / Omega6) + 1 / Omega8)));
                return Return180H(result, jieshu, i, duan);
            }

            return 0;
        }




        /// <summary>
        /// Bessel low-pass gain of order 2, 4 or 8 from the denominator polynomial at j·Omega.
        /// Order 2 at Omega = 1 gives -10·log10(3), about -4.8 dB. Other orders return 0.
        /// </summary>
        public double tongyong_bessel_low(int i, int jieshu)//通用bessel低通
        {
            if (jieshu == 2)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.7320 * Omega, 2)));//correct
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega4) - 4.392 * Omega2 + 1, 2) + Math.Pow((- Omega3) * 3.124 + (Omega) * 3.201, 2)));//correct
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((Omega8) - 16.7 * Omega6 + 36.51 * Omega4 - 17.61 * Omega2 + 1, 2) + Math.Pow((- Omega7) * 5.861 + (Omega5) * 29.9 - (Omega3) * 30.9 + (Omega) * 6.143, 2)));//correct
            }
            return 0;
        }
        /// <summary>
        /// Phase of the Bessel polynomials, -atan(Im/Re), passed to Return180L.
        /// </summary>
        public double tongyong_bessel_low_XiangWei(int i, int jieshu, int duan)//通用bessel低通 相位
        {
            double result;
            if (jieshu == 2)
            {
                result = 0 - Math.Atan((1.732 * Omega) / ((1 - Omega2)));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result =0- Math.Atan((3.201 * Omega - 3.124 * Omega3) / ((1 - 4.392 * Omega2 + Omega4)));
                return Return180L(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result =0- Math.Atan((6.143 * Omega - 30.9 * Omega3 +29.9 * Omega5 - 5.861 * Omega7) / ((1 - 17.61 * Omega2 + 36.51 * Omega4 - 16.7 * Omega6 + Omega8)));
                return Return180L(result, jieshu, i, duan);
            }
            return 0;
        }

        /// <summary>
        /// Bessel high-pass with reciprocal Omega powers; order 2 gives about -4.8 dB at Omega = 1.
        /// Other orders return 0.
        /// </summary>
        public double tongyong_bessel_high(int i, int jieshu)//通用bessel高通
        {
            if (jieshu == 2)
            {
                return dBForY(-10 * Math.Log10(Math.Pow(-1/Omega2 + 1, 2) + Math.Pow(1.7320 *( 1/Omega), 2)));//correct
            }
            else if (jieshu == 4)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1/Omega4) - 4.392 * (1/Omega2) + 1, 2) + Math.Pow((-1/Omega3) * 3.201 + (1/Omega) * 3.124, 2)));//correct
            }
            else if (jieshu == 8)
            {
                return dBForY(-10 * Math.Log10(Math.Pow((1/Omega8) - 16.7 * (1/Omega6) + 36.51 * (1/Omega4) - 17.61 * (1/Omega2) + 1, 2) + Math.Pow((-1/Omega7) * 5.861 + (1/Omega5) * 29.9 - (1/Omega3) * 30.9 + (1/Omega) * 6.143 , 2)));//correct
            }
            return 0;
        }
        /// <summary>
        /// Phase of the reciprocal Bessel polynomials, passed to Return180H.
        /// </summary>
        public double tongyong_bessel_high_XiangWei(int i, int jieshu, int duan)//通用bessel高通 相位
        {
            double result;
            if (jieshu == 2)
            {
                result = 0 - Math.Atan((-1.7320 * (1/Omega) )/ ((1 - 1/Omega2)));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((-3.201 * (1 / Omega) + 3.124 * (1 / Omega3)) / ((1 - 4.392 * (1 / Omega2) + 1 / Omega4)));
                return Return180H(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((-6.143 * (1 / Omega) + 30.9 * (1 / Omega3) - 29.9 * (1 / Omega5) + 5.861 * (1 / Omega7)) / ((1 - 17.61 * (1 / Omega2) + 36.51* (1 / Omega4) - 16.7 * (1 / Omega6) + 1 / Omega8)));
                return Return180H(result, jieshu, i, duan);
            }
            return 0;
        }

        /// <summary>
        /// Linkwitz-Riley gain as twice the Butterworth gain of half the order: -20·log10 of the
        /// half-order denominator's squared magnitude. At Omega = 1 every order gives about
        /// -20·log10(2), roughly -6 dB. Other orders return 0.
        /// </summary>
        public double tongyong_lnkwtz_low(int i, int jieshu)//通用林克威兹低通
        {
            if (jieshu == 2)
            {
                return dBForY(-20 * Math.Log10(1 + Omega2));//correct
            }
            else if (jieshu == 4)
            {
                return dBForY(-20 * Math.Log10(Math.Pow(-Omega2 + 1, 2) + Math.Pow(1.414 * Omega, 2)));//correct
            }
            else if (jieshu == 8)
            {
                return dBForY(-20 * Math.Log10(Math.Pow(Omega4 - 3.414 * Omega2 + 1, 2) + Math.Pow((-Omega3) * 2.613 + Omega * 2.613, 2)));//correct
            }
            return 0;
        }
        /// <summary>
        /// Returns the half-order Butterworth angle, which Return180L_lnkwtz doubles after
        /// unwrapping. Example, order 2: -atan(Omega) is -45 degrees at Omega = 1, drawn as -90.
        /// </summary>
        public double tongyong_lnkwtz_low_XiangWei(int i, int jieshu, int duan)//通用林克威兹低通 相位
        {
            double result;

            if (jieshu == 2)
            {
                result = 0 - Math.Atan((Omega) / 1);
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((1.414 * Omega) / (1 - Omega2));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((2.613 * Omega - 2.613 * Omega3) / (1 - 3.414 * Omega2 + Omega4));
                return Return180L_lnkwtz(result, jieshu, i, duan);
            }
            return 0;


        }

        /// <summary>
        /// High-pass Linkwitz-Riley with reciprocal Omega powers, also about -6 dB at Omega = 1.
        /// </summary>
        public double tongyong_lnkwtz_high(int i, int jieshu)//通用林克威兹高通 //顺序由低到高
        {
            if (jieshu == 2)
            {
                return dBForY(-20 * Math.Log10(1 + 1 / Omega2));//correct
            }
            else if (jieshu == 4)
            {
                return dBForY(-20 * Math.Log10(Math.Pow(-1 / Omega2 + 1, 2) + Math.Pow(1.414 / Omega, 2)));//correct
            }
            else if (jieshu == 8)
            {
                return dBForY(-20 * Math.Log10(Math.Pow(1 / Omega4 - 3.414 / Omega2 + 1, 2) + Math.Pow((-1 / Omega3) * 2.613 + (1 / Omega) * 2.613, 2)));//correct
            }
            return 0;
        }
        /// <summary>
        /// Half-order high-pass angle, doubled later by Return180H_lnkwtz.
        /// </summary>
        public double tongyong_lnkwtz_high_XiangWei(int i, int jieshu, int duan)//通用林克威兹高通 相位
        {
            double result;

            if (jieshu == 2)
            {
                result = 0 - Math.Atan((-1 * (1 / Omega)) / 1);

                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 4)
            {
                result = 0 - Math.Atan((-1.414 * (1 / Omega)) / (1 - 1 * (1 / Omega2)));

                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            else if (jieshu == 8)
            {
                result = 0 - Math.Atan((-2.613 * (1 / Omega) + 2.613 * (1 / Omega3)) / (1 - 3.414 * (1 / Omega2) + (1 / Omega4)));

                return Return180H_lnkwtz(result, jieshu, i, duan);
            }
            return 0;


        }

        /// <summary>
        /// Rounds half away from zero to x decimals by working on the absolute value. Example:
        /// Round(-1.25, 1) scales to 12.5, adds 0.5 and floors to 13, giving -1.3. x = 0 rounds to
        /// a whole number, and x must stay below 10 for the int power of ten to fit.
        /// </summary>
        public double Round(double v, int x)//四舍五入
        {
            bool isUnder = false;
            if (v < 0)
            {
                isUnder = true;
                v = 0 - v;
            }
            int y = 1;
            for (int i = 1; i <= x; i++)
                y *= 10;
            double num = Math.Floor(v * y + 0.5);
            v = num / y;
            if (isUnder)
                v = 0 - v;
            return v;
        }

        /// <summary>
        /// 查找控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    T t = (T)child;
                    // A null or empty name matches the first element of type T that is found.
                    if (t.Name == name | String.IsNullOrEmpty(name))
                    {
                        return (T)child;
                    }
                }
                // A child that is a T with another name is still searched for matching
                // descendants.
                grandChild = GetChildObject<T>(child, name);
                if (grandChild != null)
                    return grandChild;
            }
            return null;
        }

        /// <summary>
        /// Finishing step for low-pass phase. It undoes atan jumps against result1, converts to
        /// degrees, folds into -180..180, and at column 0 moves a positive start down by 180 so the
        /// curve begins in -180..0. jieshu is not read. Example: a raw 30 degrees at column 0
        /// becomes -150, and result1 is set to that value in radians.
        /// </summary>
        public double Return180L(double result, int jieshu, int i, int duan)
        {
            // result1 still holds the previous redraw's last column when column 0 arrives, so the
            // jump test can shift column 0 too. The column-0 step below then sets result1 afresh.
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            result1[duan] = result;
            // The C# % keeps the dividend's sign, so the value stays within -360..360 before the
            // single fold.
            result = result / 3.141592653 * 180;
            result = result % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }

            if (i == 0)
            {
                double num = 0;
                if (result > num)
                {
                    result -= 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
                else if ((result < num - 180))
                {
                    result += 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
            }
            return DegreesForY(result);
        }

        /// <summary>
        /// High-pass finishing step. At column 0, the start is kept within (num - 180, num], where
        /// num = 90·order folded into -180..180. Orders 2 and 6 give 180, order 3 gives -90, and
        /// orders 4 and 8 give 0. Example, order 3: a start of 0 is above -90 and becomes -180.
        /// </summary>
        public double Return180H(double result, int jieshu, int i, int duan)
        {
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            result1[duan] = result;

            result = result / 3.141592653 * 180;
            result = result % 360;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }
            if (i == 0)
            {
                // Example: order 3 gives 270, which the check below turns into -90.
                double num = 90 * jieshu % 360;
                if (num > 180)
                {
                    num -= 360;
                }
                else if (num < -180)
                {
                    num += 360;
                }
                if (result > num)
                {
                    result -= 180;

                    result1[duan] = result * 3.141592653 / 180;
                }
                else if ((result < ( num - 180)))
                {
                    result += 180;

                    result1[duan] = result * 3.141592653 / 180;
                }
            }
            return DegreesForY(result);
        }

        /// <summary>
        /// Same as Return180L, except the angle is doubled after the modulo, so a half-order angle
        /// of -45 degrees becomes -90. The doubled value is folded once into -180..180 before the
        /// column-0 check.
        /// </summary>
        public double Return180L_lnkwtz(double result, int jieshu, int i, int duan)
        {
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            result1[duan] = result;
            // Doubling happens after unwrapping, so the jump test in result1 still works on the
            // undoubled angle.
            result = result / 3.141592653 * 180 % 360  * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }

            if (i == 0)
            {
                double num = 0;
                if (result > num)
                {
                    result -= 180;
                    result1[duan] = result * 3.141592653 / 180;
                }
                else if ((result < (num - 180)))
                {
                    result += 180;
                    result1[duan] = result * 3.141592653 / 180;
                }

            }
            return DegreesForY(result);
        }

        /// <summary>
        /// Same as Return180H but with the angle doubled after unwrapping. The column-0 window
        /// still uses num = 90·order folded into -180..180.
        /// </summary>
        public double Return180H_lnkwtz(double result, int jieshu, int i, int duan)
        {
            if (result1[duan] != 0)
            {
                if (Math.Abs(result1[duan] - result) >= 0.7)
                {
                    if (result > 0)
                    {
                        result -= 3.14;
                    }
                    else if (result < 0)
                    {
                        result = 3.14 + result;
                    }
                }
            }
            result1[duan] = result;

            result = result / 3.141592653 * 180 % 360;
            result = result * 2;
            if (result < -180)
            {
                result += 360;
            }
            else if (result > 180)
            {
                result -= 360;
            }

                if (i == 0)
                {
                double num = 90 * jieshu % 360;
                if (num > 180)
                {
                    num -= 360;
                }
                else if (num < -180)
                {
                    num += 360;
                }
                if (result > num)
                    {
                        result -= 180;

                        result1[duan] = result * 3.141592653 / 180;
                    }
                    else if (result < (num - 180))
                    {
                        result += 180;

                        result1[duan] = result * 3.141592653 / 180;
                    }
            }
            return DegreesForY(result);
        }






        /// <summary>
        /// Enables the bypass box of the first num rows and sets the other controls from each row's
        /// own bypass state. num must not exceed My_EQs.Count. Rows are identified as first or last
        /// by the text of EQ_Type.Tag, so Tag must be non-null.
        /// </summary>
        public void CH_bypass_OFF(int num)
        {
            for (int i = 0; i < num; i++)
            {
                My_EQs[i].bypass.IsEnabled = true;
                // IsChecked is a nullable bool, so an indeterminate box falls to the else branch
                // and its controls are disabled.
                if (My_EQs[i].bypass.IsChecked == false)
                {
                    My_EQs[i].EQ_Type.IsEnabled = true;
                    My_EQs[i].Fre.IsEnabled = true;
                    My_EQs[i].Boost.IsEnabled = true;
                    My_EQs[i].Q.IsEnabled = true;
                    int Tone_Type = My_EQs[i].EQ_Type.SelectedIndex;
                    // First and last rows keep all four controls enabled whatever type is chosen.
                    if (My_EQs[i].EQ_Type.Tag.ToString() == "0" || My_EQs[i].EQ_Type.Tag.ToString() == (num - 1).ToString())
                    {

                    }
                    else
                    {
                        // Middle rows by type index: 0 to 2 enable frequency, Q and boost; 3
                        // enables frequency only; 4 to 6 enable frequency and Q. Any other index,
                        // including -1 for no selection, enables frequency only.
                        if (Tone_Type >= 0 && Tone_Type < 7)
                        {
                            if (Tone_Type >= 0 && Tone_Type < 3)
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = true;
                            }
                            else if(Tone_Type == 3)
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = false;
                                My_EQs[i].Boost.IsEnabled = false;
                            }else 
                            {
                                My_EQs[i].Fre.IsEnabled = true;
                                My_EQs[i].Q.IsEnabled = true;
                                My_EQs[i].Boost.IsEnabled = false;
                            }
                        }
                        else
                        {
                            My_EQs[i].Fre.IsEnabled = true;
                            My_EQs[i].Q.IsEnabled = false;
                            My_EQs[i].Boost.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    My_EQs[i].EQ_Type.IsEnabled = false;
                    My_EQs[i].Fre.IsEnabled = false;
                    My_EQs[i].Boost.IsEnabled = false;
                    My_EQs[i].Q.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Disables every control of the first num rows, including the bypass box. num must not
        /// exceed My_EQs.Count.
        /// </summary>
        public void CH_bypass_ON(int num)
        {
            for (int i = 0; i < num; i++)
            {
                My_EQs[i].bypass.IsEnabled = false;
                My_EQs[i].EQ_Type.IsEnabled = false;
                My_EQs[i].Fre.IsEnabled = false;
                My_EQs[i].Boost.IsEnabled = false;
                My_EQs[i].Q.IsEnabled = false;
            }
        }
    }
}
