/*
 * Edits a delay that is stored in milliseconds in delay, while the user enters it in ms, metres or
 * feet as selected by Uesr.delayType. number holds the value in the current unit and is two-way
 * bound to the NumericBox user_delay. Each change to number runs num2Delay, which converts it to
 * delay, rounds to two places and caps it at Max. When the unit changes, initUnit recomputes
 * number from delay via delay2Num, so the stored delay is kept while its shown form changes. The
 * conversions use 0.343 metres per millisecond and 0.3048 metres per foot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using 上位机控制程序1.Page;

namespace 上位机控制程序1.MyControls1
{
	/// <summary>
	/// DelayControl.xaml 的交互逻辑
	/// </summary>
	public partial class DelayControl : UserControl
	{
		/// <summary>
		/// Value in the current unit, default 20; its change callback reruns num2Delay on every
		/// assignment, including those made by delay2Num.
		/// </summary>
		public static readonly DependencyProperty numberProperty =
			DependencyProperty.Register("number", typeof(double),
							typeof(DelayControl),
						new PropertyMetadata((double)(20), MyPropertyChanged));

		/// <summary>
		/// Delay in milliseconds with no change callback; in this class it is written by num2Delay.
		/// </summary>
		public static readonly DependencyProperty delayProperty =
			DependencyProperty.Register("delay", typeof(double),
							typeof(DelayControl),
						new PropertyMetadata((double)(20)));

		/// <summary>
		/// Limit in milliseconds; initUnit converts it into the current unit for user_delay.max.
		/// </summary>
		public static readonly DependencyProperty MaxProperty =
			DependencyProperty.Register("Max", typeof(double),
							typeof(DelayControl),
						new PropertyMetadata((double)(20)));

		public DelayControl()
		{
			
			this.InitializeComponent();
			this.DataContext = this;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// initUnit runs before the binding is made, so user_delay already has its unit and max
			// and number is already derived from delay.
			initUnit();
			Binding b1 = new Binding("number") { Source = this };
			b1.Mode = BindingMode.TwoWay;
			b1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			user_delay.SetBinding(NumericBox.numberProperty, b1);
		}

		void num2Delay()
		{
			double temp;
			switch (Uesr.delayType)
			{
				case 0:
					temp = number;
					break;
				case 1:
					// Metres to ms, e.g. 3.43 m / 0.343 = 10 ms.
					temp = number / 0.343;
					break;
				case 2:
					// Feet to ms, e.g. 10 ft * 0.3048 / 0.343 ≈ 8.89 ms.
					temp = number * 0.3048 / 0.343;
					break;
				default:
					temp = number;
					break;
			}

			temp = Math.Round(temp, 2);

			// Over the limit, delay is pinned to Max and number is rewritten in the current unit,
			// which re-enters num2Delay; e.g. Max 20 and 10 m gives 29.15 ms, so delay becomes 20
			// and number 6.86.
			if (temp > Max)
			{
				temp = Max;
				delay = temp;
				delay2Num();
			}
			delay = temp;
		}

		void delay2Num()
		{
			double temp;
			switch (Uesr.delayType)
			{
				case 0:
					temp = delay;
					break;
				case 1:
					temp = delay * 0.343;
					break;
				case 2:
					temp = delay * 0.343 / 0.3048;
					break;
				default:
					temp = delay;
					break;
			}
			// Rounded to two places; e.g. 20 ms in feet is 20 * 0.343 / 0.3048 ≈ 22.51.
			number = Math.Round(temp, 2);
		}

		void initUnit()
		{
			// All three unit buttons are shown, then the current one is collapsed so only the
			// other two can be picked.
			bor_ms.Visibility = Visibility.Visible;
			bor_m.Visibility = Visibility.Visible;
			bor_ft.Visibility = Visibility.Visible;
			switch (Uesr.delayType)
			{
				case 1:
					user_delay.max = Max * 0.343;
					user_delay.danwei = "m";
					bor_m.Visibility = Visibility.Collapsed;
					break;
				case 2:
					user_delay.max = Max * 0.343 / 0.3048;
					user_delay.danwei = "ft";
					bor_ft.Visibility = Visibility.Collapsed;
					break;
				default:
					user_delay.danwei = "ms";
					user_delay.max = Max;
					bor_ms.Visibility = Visibility.Collapsed;
					break;
			}
			// number is recomputed from delay, and writing it triggers num2Delay, which writes
			// delay back.
			delay2Num();
		}

		public double number
		{
			set { SetValue(numberProperty, value); }
			get { return (double)GetValue(numberProperty); }
		}

		public double delay
		{
			set { SetValue(delayProperty, value); }
			get { return (double)GetValue(delayProperty); }
		}

		public double Max
		{
			set { SetValue(MaxProperty, value); }
			get { return (double)GetValue(MaxProperty); }
		}

		private static void MyPropertyChanged(DependencyObject obj,
			  DependencyPropertyChangedEventArgs e)
		{
			DelayControl ct = obj as DelayControl;

			// The callback is registered only on numberProperty of DelayControl.
			ct.num2Delay();
		}

		private void border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Border bor = sender as Border;
			// The border name picks the unit: bor_ms 0, bor_m 1, bor_ft 2; any other name keeps
			// the current type but still reruns initUnit.
			switch (bor.Name)
			{
				case "bor_ms":
					Uesr.delayType = 0;
					break;
				case "bor_m":
					Uesr.delayType = 1;
					break;
				case "bor_ft":
					Uesr.delayType = 2;
					break;
				default:
					break;
			}
			initUnit();

			// After a unit change, the delay property of each of the four output channels and four
			// input channels is passed to Clipboard.refrashDependencyProperty.
			Clipboard.refrashDependencyProperty(QuanJu.CH_out1,Variable.Channels_out.DelayOutProperty);
			Clipboard.refrashDependencyProperty(QuanJu.CH_out2, Variable.Channels_out.DelayOutProperty);
			Clipboard.refrashDependencyProperty(QuanJu.CH_out3, Variable.Channels_out.DelayOutProperty);
			Clipboard.refrashDependencyProperty(QuanJu.CH_out4, Variable.Channels_out.DelayOutProperty);

			Clipboard.refrashDependencyProperty(QuanJu.CH1, Variable.Channels.DelayInputProperty);
			Clipboard.refrashDependencyProperty(QuanJu.CH2, Variable.Channels.DelayInputProperty);
			Clipboard.refrashDependencyProperty(QuanJu.CH3, Variable.Channels.DelayInputProperty);
			Clipboard.refrashDependencyProperty(QuanJu.CH4, Variable.Channels.DelayInputProperty);
		}
	}
}
