/*
 * Models one equalizer point and computes its level response in dB at any frequency. DotType picks
 * the family (0 manual shape, 1 high-pass, 2 low-pass), and Type picks the shape or slope within
 * that family. The setters of both switch IsHasQ and IsHasGain so a view can hide controls that do
 * not apply. getdB_X dispatches on DotType and Type to one of the curve formulas, each of which
 * divides the query frequency by Hz. A disabled point or an unmatched code yields 0 dB.
 */
using System;
using System.Windows;
using System.Windows.Media;
namespace 上位机控制程序1.Variable
{
    #region 调EQ点的数据类
    /// <summary>
    /// EQ,效果器用过的点的类型
    /// </summary>
    public class EQ_dot : System.ComponentModel.INotifyPropertyChanged   //自动显示在界面
    {

        /// <summary>
        /// A plain field rather than a notifying property; the two-argument constructor sets it,
        /// and otherwise it stays 0.
        /// </summary>
        public int Index;
        private int dot_type;
        private int type;
        /// <summary>
        /// q starts at 1.41 so new points have a Q before one is set. hz starts at 0, and every
        /// formula divides by Hz, so give a point a nonzero frequency before calling getdB_X;
        /// double division by zero yields infinity or NaN rather than throwing.
        /// </summary>
        private double hz; private double gain; private double q = 1.41;
        /// <summary>
        /// Public field behind Dot_Line; assigning it directly bypasses the change notification.
        /// </summary>
        public System.Windows.Media.PointCollection dot_Line = new System.Windows.Media.PointCollection();


        /// <summary>
        /// Display names indexed by Type when DotType is 0. Entry i matches case i of the manual
        /// switch in getdB_X, so reordering either one breaks the match.
        /// </summary>
        public static readonly string[] FilterStr_TY = { "Peaking", "Low Shelf", "High Shelf", "AllPass 1st", "AllPass 2nd", "General Low", "General High", "Bworth Low", "Bworth High", "Bessel Low", "Bessel High" };
        /// <summary>
        /// Display names indexed by Type when DotType is 1 or 2. Each entry matches the family and
        /// order called in getdB_X, with order n shown as n×6 dB; for example index 6, "24dB L-R",
        /// calls the lnkwtz formula with order 4.
        /// </summary>
        public static readonly string[] FilterStr_HL = { "12dB Bworth", "12dB Bessel", "12dB L-R", "18dB Bworth", "24dB Bworth", "24dB Bessel", "24dB L-R", "36dB Bworth", "48dB Bworth", "48dB Bessel", "48dB L-R" };


        private bool isHasQ = true, isHasGain = true; private System.Windows.Point dotPoint = new Point(); private bool isEnabled = true;





        /// <summary>
        /// 手动=0,高通=1,低通=2/
        /// </summary>
        public int DotType
        {
            get { return dot_type; }
            set
            {
                if (dot_type != value)
                {
                    dot_type = value;
                    // DotType raises no PropertyChanged of its own; views only see the IsHasQ and
                    // IsHasGain changes. Setting it to 0 turns both flags on without looking at
                    // Type, so set DotType before Type. For example, DotType 1 with Type 3, then
                    // DotType 0, leaves Q and gain shown for an all-pass point.
                    switch (dot_type)
                    {
                        case 0: IsHasQ = true; IsHasGain = true; break;
                        default: IsHasQ = false; IsHasGain = false; break;
                    }
                }
            }
        }
        /// <summary>
        /// 是否带有Q,斜率为0dB/Oct时关闭/可见
        /// </summary>
        public bool IsHasQ
        {
            get { return isHasQ; }
            set
            {
                if (isHasQ != value)
                {
                    isHasQ = value;

                    OnPropertyChanged("IsHasQ");
                }
            }
        }
        /// <summary>
        /// 是否带有增益
        /// </summary>
        public bool IsHasGain
        {
            get { return isHasGain; }
            set
            {
                if (isHasGain != value)
                {
                    isHasGain = value;

                    OnPropertyChanged("IsHasGain");
                }
            }
        }
        /// <summary>
        /// 用于界面显示的Point
        /// </summary>
        public Point DotPoint
        {
            // Point is a struct compared by value, so assigning an equal point raises nothing.
            get { return dotPoint; }
            set
            {
                if (dotPoint != value)
                {
                    dotPoint = value;

                    OnPropertyChanged("DotPoint");
                }
            }
        }
        /// <summary>
        /// EQ点的开关状态
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;

                    OnPropertyChanged("IsEnabled");

                }
            }
        }
        /// <summary>
        /// EQ模式，0:peaking 1:loShelf 2:hiShelf AP1：3 AP2：4 0.5~ 6 dB General Low3.AP1	4.AP2	5~10 dB General High	6 Bworth Low	7 Bworth High	8 Bessel Low	9 Bessel High	10
        /// 若为低通或高通，则代表斜率
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    // Flags are adjusted only for manual points. For high-pass and low-pass
                    // points, Type is a slope code and the flags stay as DotType left them. Shapes
                    // without a gain term also force Gain to 0, which raises Gain's notification
                    // before Type's.
                    if (DotType == 0)
                        switch (type)
                        {
                            case 3: case 7: case 8: case 9: case 10: IsHasGain = false; IsHasQ = false; Gain = 0; break;  //AP1,LP,HP
                            case 4: case 5: case 6: IsHasGain = false; IsHasQ = true; Gain = 0; break;  //AP2
                            default: IsHasGain = true; IsHasQ = true; break;
                        }
                    OnPropertyChanged("Type");
                }
            }
        }
        /// <summary>
        /// EQ频率
        /// </summary>
        public Double Hz
        {
            get { return hz; }
            set
            {
                if (hz != value)
                {
                    hz = value;

                    OnPropertyChanged("Hz");
                }
            }
        }
        /// <summary>
        /// EQ增益
        /// </summary>
        public double Gain
        {
            get { return gain; }
            set
            {
                if (gain != value)
                {
                    gain = value;

                    OnPropertyChanged("Gain");
                }
            }
        }
        /// <summary>
        /// EQ带宽
        /// </summary>
        public double Q
        {
            get { return q; }
            set
            {
                if (q != value)
                {
                    q = value;

                    OnPropertyChanged("Q");
                }
            }
        }
        /// <summary>
        /// 获取点的线
        /// </summary>
        public PointCollection Dot_Line
        {
            get { return dot_Line; }
            set
            {
                if (dot_Line != value)
                {
                    dot_Line = value;
                    OnPropertyChanged("Dot_Line");
                }
            }
        }

        #region INotifyPropertyChanged 接口 及其方法
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        }
        #endregion


        public EQ_dot() { }
        /// <summary>
        /// Hz is set through its property, but no handler can be attached yet, so nothing is raised
        /// here.
        /// </summary>
        public EQ_dot(double fre, int index) { Hz = fre; Index = index; }

        /// <summary>
        /// Returns this point's contribution in dB at frequency x_hz. A disabled point returns 0
        /// dB, and so do the all-pass types 3 and 4 and any DotType or Type outside the listed
        /// cases. For example, DotType 2 with Type 6 calls Low_lnkwtz(x_hz, 4).
        /// </summary>
        public double getdB_X(double x_hz)
        {
            if (!IsEnabled) return 0;
            switch (DotType)//y=10*log(Hn1 / Hn0 ) / log10*20   Hn1 / Hn0  = 
            {
                case 0: switch (Type)//y=10*log(Hn1 / Hn0 ) / log10*20   Hn1 / Hn0  = 
                    {
                        case 0: return EQ_Peaking(x_hz);//Peaking = 0
                        case 1: return EQ_lowShelf(x_hz);//LoShelf = 1
                        case 2: return EQ_highShelf(x_hz);//HiShelf = 2
                        case 3: return 0;//AP1
                        case 4: return 0;//AP2
                        case 5: return General_low(x_hz);//普通低通
                        case 6: return General_high(x_hz);//普通高通
                        case 7: return Butterworth_low(x_hz);//巴特沃斯低通
                        case 8: return Butterworth_high(x_hz);//巴特沃斯高通
                        case 9: return Bessel_low(x_hz);//贝塞尔低通
                        case 10: return Bessel_high(x_hz);//贝塞尔高通
                    }; break;
                case 1: switch (Type)//y=10*log(Hn1 / Hn0 ) / log10*20   Hn1 / Hn0  = 
                    {
                        case 0: return High_Butterworth(x_hz, 2);//巴特沃斯
                        case 1: return High_Bessel(x_hz, 2);//Bessel
                        case 2: return High_lnkwtz(x_hz, 2);//L-R
                        case 3: return High_Butterworth(x_hz, 3);
                        case 4: return High_Butterworth(x_hz, 4);
                        case 5: return High_Bessel(x_hz, 4);
                        case 6: return High_lnkwtz(x_hz, 4);
                        case 7: return High_Butterworth(x_hz, 6);
                        case 8: return High_Butterworth(x_hz, 8);
                        case 9: return High_Bessel(x_hz, 8);
                        case 10: return High_lnkwtz(x_hz, 8);
                    }; break;
                case 2: switch (Type)//y=10*log(Hn1 / Hn0 ) / log10*20   Hn1 / Hn0  = 
                    {
                        case 0: return Low_Butterworth(x_hz, 2);
                        case 1: return Low_Bessel(x_hz, 2);
                        case 2: return Low_lnkwtz(x_hz, 2);
                        case 3: return Low_Butterworth(x_hz, 3);
                        case 4: return Low_Butterworth(x_hz, 4);
                        case 5: return Low_Bessel(x_hz, 4);
                        case 6: return Low_lnkwtz(x_hz, 4);
                        case 7: return Low_Butterworth(x_hz, 6);
                        case 8: return Low_Butterworth(x_hz, 8);
                        case 9: return Low_Bessel(x_hz, 8);
                        case 10: return Low_lnkwtz(x_hz, 8);
                    }; break;
            }
            return 0;
        }

        /// <summary>
        /// Power ratio of a peaking curve with A = 10^(Gain/40) and x = x_hz/Hz, converted to dB by
        /// 10·log10. At x = 1 the ratio is A^4, so the result is exactly Gain (6 dB at Hz for Gain
        /// 6). Far from Hz the ratio tends to 1, giving 0 dB, and a larger Q narrows the bump.
        /// </summary>
        private double EQ_Peaking(double x_hz)
        {
            double X1 = x_hz / Hz;
            double X3 = Math.Pow(10, Gain / 40);
            double XX1 = Math.Pow(X1, 2);
            double value1 = Math.Pow(1 - XX1, 2) + Math.Pow(X1 * X3 / Q, 2);
            double XX2 = Math.Pow(1 - XX1, 2) + Math.Pow(X1 / (X3 * Q), 2);
            double valueY = Math.Log10(value1 / XX2) * 10;
            return valueY;
        }

        /// <summary>
        /// As x = x_hz/Hz tends to 0 the ratio tends to A^4, giving the full Gain; for large x it
        /// tends to 1, giving 0 dB. At x_hz = Hz the numerator is A² times the denominator, so the
        /// result is Gain/2, for example 3 dB for Gain 6.
        /// </summary>
        public double EQ_lowShelf(double x_hz)
        {
            double x1 = x_hz / Hz;
            double x3 = Math.Pow(10, Gain / 40);
            double xx1 = Math.Pow(x1, 2);
            double x4 = Math.Sqrt(x3);
            double value1 = Math.Pow(x3 * (x3 - xx1), 2)
                + Math.Pow((x3 * x4 / Q) * x1, 2);
            double value2 = Math.Pow(1 - x3 * xx1, 2)
                + Math.Pow((x4 / Q) * x1, 2);
            return Math.Log10(value1 / value2) * 10;
        }
        /// <summary>
        /// Mirror of EQ_lowShelf: 0 dB well below Hz and the full Gain well above it. At x_hz = Hz
        /// the numerator is again A² times the denominator, so the result is Gain/2.
        /// </summary>
        public double EQ_highShelf(double x_hz)
        {
            double x1 = x_hz / Hz;
            double x3 = Math.Pow(10, Gain / 40);
            double xx1 = Math.Pow(x1, 2);
            double x4 = Math.Sqrt(x3);
            double value1 = Math.Pow(x3 * (1 - x3 * xx1), 2)
                + Math.Pow((x3 * x4 / Q) * x1, 2);
            double value2 = Math.Pow(x3 - xx1, 2)
            + Math.Pow((x4 / Q) * x1, 2);
            double valueY = Math.Log10(value1 / value2) * 10;
            return valueY;
        }



        /// <summary>
        /// Returns -10·log10 of (1 - x²)² + x²/Q² with x = x_hz/Hz. It is 0 dB at low frequency,
        /// falls at high frequency, and gives 20·log10(Q) at Hz, about +2.98 dB for the default Q
        /// of 1.41.
        /// </summary>
        public double General_low(double x_hz)//普通低通
        {
            return -10 * Math.Log10(Math.Pow(1 - Math.Pow(x_hz / Hz, 2), 2)
                + Math.Pow(x_hz / Hz, 2) / Math.Pow(Q, 2));
        }

        /// <summary>
        /// The same curve with x replaced by Hz/x_hz, so it is flat above Hz, falls below it, and
        /// also gives 20·log10(Q) at Hz.
        /// </summary>
        public double General_high(double x_hz)//普通高通
        {
            return -10 * Math.Log10(Math.Pow(1 - Math.Pow(Hz / x_hz, 2), 2)
            + Math.Pow(Hz / x_hz, 2) / Math.Pow(Q, 2));
        }



        /// <summary>
        /// Equals -10·log10(1 + x⁴) with x = x_hz/Hz: -3.01 dB at Hz and about -12.3 dB at twice
        /// Hz. Q and Gain play no part.
        /// </summary>
        public double Butterworth_low(double x_hz)//巴特沃斯低通n=4
        {
            return Math.Log10(1 / Math.Sqrt((1 + Math.Pow(x_hz / Hz, 4)))) * 20;
        }

        /// <summary>
        /// Uses Hz/x_hz instead, giving -3.01 dB at Hz and about -12.3 dB at half of Hz.
        /// </summary>
        public double Butterworth_high(double x_hz)//巴特沃斯高通n=4
        {
            return Math.Log10(1 / Math.Sqrt((1 + Math.Pow(Hz / x_hz, 4)))) * 20;
        }
        /// <summary>
        /// Returns -10·log10(1 + x² + x⁴). At Hz the sum is 3, so the result is about -4.77 dB.
        /// </summary>
        public double Bessel_low(double x_hz)//贝塞尔低通n=4
        {
            double fs = x_hz / Hz;
            double XX1 = Math.Pow(fs, 2);
            double XX2 = Math.Pow(fs, 4);
            return -10 * Math.Log10(XX2 + XX1 + 1);
        }
        /// <summary>
        /// The same sum in 1/x, so it also gives about -4.77 dB at Hz and approaches 0 dB well
        /// above it.
        /// </summary>
        public double Bessel_high(double x_hz)//贝塞尔高通n=4
        {
            double fs = x_hz / Hz;
            double XX1 = Math.Pow(fs, 2);
            double XX2 = Math.Pow(fs, 4);
            return -10 * Math.Log10(1 / XX2
                + 1 / XX1
            + 1);
        }


        /// <summary>
        /// Evaluates a polynomial at s = jw, with w = x_hz/Hz, as real and imaginary parts and
        /// returns -10·log10(Re² + Im²). For order 3, Re = 1 - 2w² and Im = 2w - w³; at w = 1 that
        /// gives 1 + 1 = 2, so -3.01 dB. Every listed order gives close to -3 dB at Hz. Orders
        /// other than 2, 3, 4, 6 and 8 return 0 dB.
        /// </summary>
        public double Low_Butterworth(double x_hz, int order)
        {
            double w = x_hz / Hz;
            double w_2 = Math.Pow(w, 2);
            double w_3 = Math.Pow(w, 3);
            double w_4 = Math.Pow(w, 4);
            double w_5 = Math.Pow(w, 5);
            double w_6 = Math.Pow(w, 6);
            double w_7 = Math.Pow(w, 7);
            double w_8 = Math.Pow(w, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10(Math.Pow(1 - w_2, 2) + Math.Pow(w * 1.414, 2));
                case 3:
                    return -10 * Math.Log10(Math.Pow(1 - 2 * w_2, 2) + Math.Pow( w * 2- w_3, 2));
                case 4:
                    return -10 * Math.Log10(Math.Pow(w_4 - 3.414 * w_2 + 1, 2) + Math.Pow(-w_3 * 2.613 + w * 2.613, 2));
                case 6:
                    return -10 * Math.Log10(Math.Pow(-w_6 + 7.46 * w_4 - 7.46 * w_2 + 1, 2) + Math.Pow(w_5 * 3.86 - w_3 * 9.14 + w * 3.86, 2));
                case 8:
                    return -10 * Math.Log10(Math.Pow(w_8 - 13.14 * w_6 + 25.69 * w_4 - 13.14 * w_2 + 1, 2) + Math.Pow(-w_7 * 5.126 + w_5 * 21.85 - w_3 * 21.85 + w * 5.126, 2));
            }
            return 0;

        }
        /// <summary>
        /// Uses the same real and imaginary form with other coefficients and handles only orders 2,
        /// 4 and 8; any other order returns 0 dB. Order 2 at w = 1 gives about 0 + 3, so about
        /// -4.77 dB.
        /// </summary>
        public double Low_Bessel(double x_hz, int order)
        {
            double w = x_hz / Hz;
            double w_2 = Math.Pow(w, 2);
            double w_3 = Math.Pow(w, 3);
            double w_4 = Math.Pow(w, 4);
            double w_5 = Math.Pow(w, 5);
            double w_6 = Math.Pow(w, 6);
            double w_7 = Math.Pow(w, 7);
            double w_8 = Math.Pow(w, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10(Math.Pow(1 - w_2, 2) + Math.Pow(w * 1.732, 2));
                case 4:
                    return -10 * Math.Log10(Math.Pow(w_4 - 4.392 * w_2 + 1, 2) + Math.Pow(-w_3 * 3.124 + w * 3.201, 2));
                case 8:
                    return -10 * Math.Log10(Math.Pow(w_8 - 16.7 * w_6 + 36.51 * w_4 - 17.61 * w_2 + 1, 2) + Math.Pow(-w_7 * 5.861 + w_5 * 29.9 - w_3 * 30.9 + w * 6.143, 2));
            }
            return 0;

        }
        /// <summary>
        /// Scales by -20 rather than -10, so each order doubles, in dB, the Butterworth terms of
        /// half that order. Order 4 reuses the order-2 terms, order 8 the order-4 terms, and order
        /// 2 uses 1 + w². Each handled order gives about -6.02 dB at Hz; orders other than 2, 4 and
        /// 8 return 0 dB.
        /// </summary>
        public double Low_lnkwtz(double x_hz, int order)
        {
            double w = x_hz / Hz;
            double w_2 = Math.Pow(w, 2);
            double w_3 = Math.Pow(w, 3);
            double w_4 = Math.Pow(w, 4);
            switch (order)
            {
                case 2:
                    return -20 * Math.Log10(1 + w_2);
                case 4:
                    return -20 * Math.Log10(Math.Pow(1 - w_2, 2) + Math.Pow(w * 1.414, 2));
                case 8:
                    return -20 * Math.Log10(Math.Pow(w_4 - 3.414 * w_2 + 1, 2) + Math.Pow(-w_3 * 2.613 + w * 2.613, 2));

            }
            return 0;
        }



        /// <summary>
        /// High-pass form of Low_Butterworth: each power of w becomes its reciprocal, so the curve
        /// is flat above Hz and still about -3 dB at Hz. An x_hz of 0 makes the reciprocals
        /// infinite and the result infinite or NaN.
        /// </summary>
        public double High_Butterworth(double x_hz, int order)
        {
            double w = x_hz / Hz;
            double w_2 = Math.Pow(w, 2);
            double w_3 = Math.Pow(w, 3);
            double w_4 = Math.Pow(w, 4);
            double w_5 = Math.Pow(w, 5);
            double w_6 = Math.Pow(w, 6);
            double w_7 = Math.Pow(w, 7);
            double w_8 = Math.Pow(w, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10(Math.Pow(-1 / w_2 + 1, 2) + Math.Pow(1.414 / w, 2));
                case 3:
                    return -10 * Math.Log10(Math.Pow(-2 / w_2 + 1, 2) + Math.Pow(-1 / w_3 + 2 / w, 2));
                case 4:
                    return -10 * Math.Log10(Math.Pow(1 / w_4 - 3.414 / w_2 + 1, 2) + Math.Pow(-1 / w_3 * 2.613 + 1 / w * 2.613, 2));
                case 6:
                    return -10 * Math.Log10(Math.Pow(-1 / w_6 + 7.46 / w_4 - 7.46 / w_2 + 1, 2) + Math.Pow(1 / w_5 * 3.86 - 1 / w_3 * 9.14 + 1 / w * 3.864, 2));
                case 8:
                    return -10 * Math.Log10(Math.Pow(1 / w_8 - 13.14 / w_6 + 25.69 / w_4 - 13.14 / w_2 + 1, 2) + Math.Pow(-1 / w_7 * 5.126 + 1 / w_5 * 21.85 - 1 / w_3 * 21.85 + 1 / w * 5.126, 2));
            }
            return 0;
        }
        /// <summary>
        /// High-pass form of Low_Bessel built from reciprocal powers, for orders 2, 4 and 8 only;
        /// other orders return 0 dB. Order 2 gives about -4.77 dB at Hz.
        /// </summary>
        public double High_Bessel(double x_hz, int order)
        {
            double w = x_hz / Hz;
            double w_2 = Math.Pow(w, 2);
            double w_3 = Math.Pow(w, 3);
            double w_4 = Math.Pow(w, 4);
            double w_5 = Math.Pow(w, 5);
            double w_6 = Math.Pow(w, 6);
            double w_7 = Math.Pow(w, 7);
            double w_8 = Math.Pow(w, 8);
            switch (order)
            {
                case 2:
                    return -10 * Math.Log10(Math.Pow(-1 / w_2 + 1, 2) + Math.Pow(1.732 / w, 2));
                case 4:
                    return -10 * Math.Log10(Math.Pow(1 / w_4 - 4.392 / w_2 + 1, 2) + Math.Pow(-1 / w_3 * 3.201 + 1 / w * 3.124, 2));
                case 8:
                    return -10 * Math.Log10(Math.Pow(1 / w_8 - 16.7 / w_6 + 36.51 / w_4 - 17.61 / w_2 + 1, 2) + Math.Pow(-1 / w_7 * 5.861 + 1 / w_5 * 29.9 - 1 / w_3 * 30.9 + 1 / w * 6.143, 2));
            }
            return 0;
        }

        /// <summary>
        /// High-pass form of Low_Lnkwtz: the -20 scaling applied to the reciprocal Butterworth
        /// terms of half the order, giving about -6.02 dB at Hz. Orders other than 2, 4 and 8
        /// return 0 dB.
        /// </summary>
        public double High_lnkwtz(double x_hz, int order)
        {
            double w = x_hz / Hz;
            double w_2 = Math.Pow(w, 2);
            double w_3 = Math.Pow(w, 3);
            double w_4 = Math.Pow(w, 4);
            switch (order)
            {
                case 2:
                    return -20 * Math.Log10(1 + 1 / w_2);
                case 4:
                    return -20 * Math.Log10(Math.Pow(-1 / w_2 + 1, 2) + Math.Pow(1.414 / w, 2));
                case 8:
                    return -20 * Math.Log10(Math.Pow(1 / w_4 - 3.414 / w_2 + 1, 2) + Math.Pow(-1 / w_3 * 2.613 + 1 / w * 2.613, 2));
            }
            return 0;
        }


    }

    #endregion
}
