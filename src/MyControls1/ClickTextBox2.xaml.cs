/*
 * This is the same click-to-edit entry as ClickTextBox, with an IsString mode that edits free text
 * instead of a number. In numeric mode, TextChanged filters input to a number with at most one
 * decimal, Enter moves focus to bt_value, and LostFocus clamps the text into Value within
 * Min..Max. In string mode, filtering is skipped and LostFocus stores the raw text in ValueStr.
 * TB_Value and TB_ValueStr are the two display elements, and IsString chooses which one is shown
 * on load and after each edit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 上位机控制程序1.MyControls1
{
	/// <summary>
	/// ClickTextBox2.xaml 的交互逻辑
	/// </summary>
	public partial class ClickTextBox2 : UserControl
	{
		public ClickTextBox2()
		{
			this.InitializeComponent();

			this.DataContext = this;
		}

		/// <summary>
		///     IsString依赖属性的封装
		/// </summary>
		public static readonly DependencyProperty IsStringProperty =
			DependencyProperty.Register("IsString", typeof(bool), typeof(ClickTextBox2),
										new UIPropertyMetadata(false));
		/// <summary>
		/// The edit handlers read the current IsString every time, but IME enabling comes from it
		/// only in Grid_Loaded, so changing it after loading leaves the IME setting as it was.
		/// </summary>
		public bool IsString
		{
			get { return (bool)GetValue(IsStringProperty); }
			set { SetValue(IsStringProperty, value); }
		}

		/// <summary>
		///     Unit依赖属性的封装
		/// </summary>
		public static readonly DependencyProperty UnitProperty =
			DependencyProperty.Register("Unit", typeof(string), typeof(ClickTextBox2),
										new UIPropertyMetadata(""));
		public string Unit
		{
			get { return (string)GetValue(UnitProperty); }
			set { SetValue(UnitProperty, value); }
		}


		/// <summary>
		///     Max依赖属性的封装
		/// </summary>
		public static readonly DependencyProperty MaxProperty =
			DependencyProperty.Register("Max", typeof(double), typeof(ClickTextBox2),
										new UIPropertyMetadata(18.0));
		public double Max
		{
			get { return (double)GetValue(MaxProperty); }
			set { SetValue(MaxProperty, value); }
		}


		/// <summary>
		///     Min依赖属性的封装
		/// </summary>
		public static readonly DependencyProperty MinProperty =
			DependencyProperty.Register("Min", typeof(double), typeof(ClickTextBox2),
										new UIPropertyMetadata(-80.0));
		public double Min
		{
			get { return (double)GetValue(MinProperty); }
			set { SetValue(MinProperty, value); }
		}


		/// <summary>
		///     Value依赖属性的封装
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(double), typeof(ClickTextBox2),
										new UIPropertyMetadata(0.0));
		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		///     ValueStr依赖属性的封装
		/// </summary>
		public static readonly DependencyProperty ValueStrProperty =
			DependencyProperty.Register("ValueStr", typeof(string), typeof(ClickTextBox2),
										new UIPropertyMetadata(""));
		/// <summary>
		/// Holds the committed text in string mode; numeric edits never write it.
		/// </summary>
		public string ValueStr
		{
			get { return (string)GetValue(ValueStrProperty); }
			set { SetValue(ValueStrProperty, value); }
		}

		private void text_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Free text is not filtered in string mode.
			if (IsString)
			{
				return;
			}
			TextBox tb = sender as TextBox;
			string txt = tb.Text;
			txt = txt.Replace(",", ".");
			int i = tb.SelectionStart;
			double value = Min;

			// Empty text, "NaN" and a lone "-" pass unfiltered, so the user can clear the box or
			// begin a negative number.
			if (txt != "" && txt != null && txt != "NaN" && txt != "-")
			{
				if (!double.TryParse(txt, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					if (i >= 1)
					{
						i--;
					}
					// An unparseable keystroke is undone by removing the character before the
					// caret, or the first character when the caret is at 0.
					txt = txt.Remove(i, 1);
				}
				else
				{

				// One-decimal rule: 7.08 gives "7.08", 4 characters with '.' at index 1, so 2
				// digits after the point and the text is rewritten as "7.1".
				if (value.ToString().Length - (value.ToString().IndexOf('.')) - 1 > 1 && value.ToString().IndexOf('.') != -1)
					{
						txt = value.ToString("f1");
						value = double.Parse(txt);
						txt = value.ToString();
					}
				}


				
			}

			// Text longer than ten characters is replaced by the parsed value with one decimal.
			if (txt.Length > 10)
			{
				txt = value.ToString("f1");
			}
			tb.Text = txt;
			tb.SelectionStart = i;
		}

		private void text_KeyDown(object sender, KeyEventArgs e)
		{
			Key key = e.Key;
			// Enter moves focus to the button, which raises text_LostFocus and commits the edit.
			if (key.ToString() == "Return")
			{
				bt_value.Focus();
			}
		}

		private void text_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox tb = sender as TextBox;
			if (!IsString)
			{
				if (tb.Text == "" || tb.Text == null || tb.Text == "NaN" || tb.Text == "-")
				{
					Value = Min;
				}
				else
				{
					// Comma input is normalised before parsing, and the result is clamped, e.g.
					// -95 with Min -80 becomes -80.
					double value = double.Parse(tb.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
					if (value > Max)
					{
						value = Max;
					}
					else if (value < Min)
					{
						value = Min;
					}

					Value = value;
				}
			}
			else
			{
				// String mode stores the text exactly as typed, including an empty string.
				ValueStr = tb.Text;
			}

			// After clearing the box, only the display matching the current mode reappears, and
			// tb_value drops back to z-index 1.
			tb.Text = "";
			if (IsString)
			{
				TB_ValueStr.Visibility = Visibility.Visible;
			}
			else
			{
				TB_Value.Visibility = Visibility.Visible;
			}

			Panel.SetZIndex(tb_value, 1);
		}

		private void bt_value_Click(object sender, RoutedEventArgs e)
		{
			if (IsString)
			{
				tb_value.Text = ValueStr;
			}
			else
			{
				// Numeric mode seeds the editor with the current Value.
				tb_value.Text = Value.ToString();
			}
		
			Panel.SetZIndex(tb_value, 2);
			tb_value.Focus();
			tb_value.SelectAll();

			// Both displays are hidden whatever the mode while tb_value, at z-index 2, is being
			// edited.
			TB_Value.Visibility = Visibility.Hidden;
			TB_ValueStr.Visibility = Visibility.Hidden;

			e.Handled = true;
		}

		private void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			// IME composition is on only in string mode, so numeric entry takes direct keystrokes.
			InputMethod.SetIsInputMethodEnabled(tb_value, IsString);
			if (IsString)
			{
				TB_ValueStr.Visibility = Visibility.Visible;
				TB_Value.Visibility = Visibility.Hidden;

			}
			else
			{
				TB_ValueStr.Visibility = Visibility.Hidden;
				TB_Value.Visibility = Visibility.Visible;
			}
		}
	}
}
