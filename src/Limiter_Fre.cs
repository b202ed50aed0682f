/*
 * Holds two groups of settings, Duan1 and Duan2, each with Hz, Gain, Q, Type and IsUse, as WPF
 * dependency properties so they can be bound and carry default values. Each of these ten
 * properties is registered with one of three static change callbacks, chosen by its value type.
 * Every callback first reads YN and returns when it is false. It then returns when the changed
 * property has a data binding, so only changes made while YN is true and no binding is attached
 * get past the guards to the switch on the property name.
 */
using System;

using System.Windows;
using System.Windows.Data;
using 上位机控制程序1.Variable;
using 上位机控制程序1.Udp;

using static 上位机控制程序1.Struct_test;
using 上位机控制程序1.Virtuals;

namespace 上位机控制程序1
{
    /// <summary>
    /// Derives from DependencyObject so GetValue/SetValue keep the values per instance in the WPF
    /// property system; like any DependencyObject, an instance belongs to the thread that created
    /// it.
    /// </summary>
    public class Limiter_Fre : DependencyObject
    {

      #region 属性

      /// <summary>
      /// The wrapper is private, but YNProperty is public, so other code and bindings can still set
      /// it through the dependency property. It defaults to true, which lets the callbacks run;
      /// false silences all three of them.
      /// </summary>
      bool YN
      {
          get { return (bool)GetValue(YNProperty); }
          set { SetValue(YNProperty, value); }
      }
      /// <summary>
      /// No change callback is registered, so changing YN does not replay earlier changes; it only
      /// affects changes made after it.
      /// </summary>
      public static readonly DependencyProperty YNProperty =
          DependencyProperty.Register("YN", typeof(bool), typeof(Limiter_Fre), new PropertyMetadata(true));

      public int TDNums
      {
          get { return (int)GetValue(TDNumsProperty); }
          set { SetValue(TDNumsProperty, value); }
      }
      /// <summary>
      /// Defaults to 0; every change callback reads it into tdnums alongside the new value.
      /// </summary>
      public static readonly DependencyProperty TDNumsProperty =
          DependencyProperty.Register("TDNums", typeof(int),typeof(Limiter_Fre), new PropertyMetadata(0));

      //通道
      public byte TYPE
      {
          get { return (byte)GetValue(TYPEProperty); }
          set { SetValue(TYPEProperty, value); }
      }
      /// <summary>
      /// The default is cast to byte because PropertyMetadata's default must be exactly the
      /// registered type; a plain int 0 would make registration fail when the class is first used.
      /// </summary>
      public static readonly DependencyProperty TYPEProperty =
          DependencyProperty.Register("TYPE", typeof(byte), typeof(Limiter_Fre), new PropertyMetadata((byte)0));


      public double Hz_Duan1
      {
          get { return (double)GetValue(Hz_Duan1Property); }
          set { SetValue(Hz_Duan1Property, value); }
      }
      public static readonly DependencyProperty Hz_Duan1Property =
          DependencyProperty.Register("Hz_Duan1", typeof(double), typeof(Limiter_Fre), new PropertyMetadata(100.0, DoublePropertyChanged));

      public double Gain_Duan1
      {
          get { return (double)GetValue(Gain_Duan1Property); }
          set { SetValue(Gain_Duan1Property, value); }
      }
      public static readonly DependencyProperty Gain_Duan1Property =
          DependencyProperty.Register("Gain_Duan1", typeof(double), typeof(Limiter_Fre), new PropertyMetadata(15.0, DoublePropertyChanged));

      public double Q_Duan1
      {
          get { return (double)GetValue(Q_Duan1Property); }
          set { SetValue(Q_Duan1Property, value); }
      }
      public static readonly DependencyProperty Q_Duan1Property =
          DependencyProperty.Register("Q_Duan1", typeof(double), typeof(Limiter_Fre), new PropertyMetadata(0.5, DoublePropertyChanged));

      public int Type_Duan1
      {
          get { return (int)GetValue(Type_Duan1Property); }
          set { SetValue(Type_Duan1Property, value); }
      }
      public static readonly DependencyProperty Type_Duan1Property =
          DependencyProperty.Register("Type_Duan1", typeof(int), typeof(Limiter_Fre), new PropertyMetadata(0, IntPropertyChanged));

      public bool IsUse_Duan1
      {
          get { return (bool)GetValue(IsUse_Duan1Property); }
          set { SetValue(IsUse_Duan1Property, value); }
      }
      public static readonly DependencyProperty IsUse_Duan1Property =
          DependencyProperty.Register("IsUse_Duan1", typeof(bool), typeof(Limiter_Fre), new PropertyMetadata(false, BoolPropertyChanged));

      public double Hz_Duan2
      {
          get { return (double)GetValue(Hz_Duan2Property); }
          set { SetValue(Hz_Duan2Property, value); }
      }
      public static readonly DependencyProperty Hz_Duan2Property =
          DependencyProperty.Register("Hz_Duan2", typeof(double), typeof(Limiter_Fre), new PropertyMetadata(1000.0, DoublePropertyChanged));

      public double Gain_Duan2
      {
          get { return (double)GetValue(Gain_Duan2Property); }
          set { SetValue(Gain_Duan2Property, value); }
      }
      public static readonly DependencyProperty Gain_Duan2Property =
          DependencyProperty.Register("Gain_Duan2", typeof(double), typeof(Limiter_Fre), new PropertyMetadata(15.0, DoublePropertyChanged));

      public double Q_Duan2
      {
          get { return (double)GetValue(Q_Duan2Property); }
          set { SetValue(Q_Duan2Property, value); }
      }
      public static readonly DependencyProperty Q_Duan2Property =
          DependencyProperty.Register("Q_Duan2", typeof(double), typeof(Limiter_Fre), new PropertyMetadata(0.5, DoublePropertyChanged));

      public int Type_Duan2
      {
          get { return (int)GetValue(Type_Duan2Property); }
          set { SetValue(Type_Duan2Property, value); }
      }
      public static readonly DependencyProperty Type_Duan2Property =
          DependencyProperty.Register("Type_Duan2", typeof(int), typeof(Limiter_Fre), new PropertyMetadata(0, IntPropertyChanged));


      public bool IsUse_Duan2
      {
          get { return (bool)GetValue(IsUse_Duan2Property); }
          set { SetValue(IsUse_Duan2Property, value); }
      }
      public static readonly DependencyProperty IsUse_Duan2Property =
          DependencyProperty.Register("IsUse_Duan2", typeof(bool), typeof(Limiter_Fre), new PropertyMetadata(false, BoolPropertyChanged));

      #endregion


      #region 数据改变之后更新函数

      /// <summary>
      /// Static because one WPF callback serves every instance; obj is the instance whose value
      /// changed, which is why YN and TDNums are read through obj.GetValue.
      /// </summary>
      private static void DoublePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
          //是否绑定到状态
          bool isYN = (bool)obj.GetValue(YNProperty);
          if (!isYN) return;
          // Returns whenever a binding is attached to this property on obj, whatever caused the
          // change.
          if (BindingOperations.IsDataBound(obj, e.Property)) return;

          int tdnums = (int)obj.GetValue(TDNumsProperty);
          // The new value is turned into text and parsed back as a double; e.g. setting Hz_Duan2
          // to 250.0 gives v = 250.
          Double v = Double.Parse(e.NewValue.ToString());
          // Dispatches on the registered names, so a name changed in Register but not in these
          // case labels would match no case.
          switch (e.Property.Name)
          {
              case "Hz_Duan1":
              break;

              case "Gain_Duan1":
              break;

              case "Q_Duan1":
              break;

              case "Hz_Duan2":
              break;

              case "Gain_Duan2":
              break;

              case "Q_Duan2":
              break;
          }
      }

      /// <summary>
      /// 整型数据改变
      /// </summary>
      /// <param name="obj"></param>
      /// <param name="e"></param>
      private static void IntPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
          //是否绑定到状态
          bool isYN = (bool)obj.GetValue(YNProperty);
          if (!isYN) return;
          if (BindingOperations.IsDataBound(obj, e.Property)) return;

          int tdnums = (int)obj.GetValue(TDNumsProperty);
          // Unboxes directly because both Type properties are registered as int; a cast to any
          // other type would throw InvalidCastException.
          int v = (int)e.NewValue;
          switch (e.Property.Name)
          {
              case "Type_Duan1":
              break;
              case "Type_Duan2":
              break;

          }
      }
      private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
          //是否绑定到状态
          bool isYN = (bool)obj.GetValue(YNProperty);
          if (!isYN) return;
          if (BindingOperations.IsDataBound(obj, e.Property)) return;

          int tdnums = (int)obj.GetValue(TDNumsProperty);
          // Unboxes the same way for the two IsUse flags, which are registered as bool.
          bool v = (bool)e.NewValue;
          switch (e.Property.Name)
          {
              case "IsUse_Duan1":
              break;
              case "IsUse_Duan2":
              break;


          }
      }
      #endregion

    }
}
