/*
 * Defines a content control with a BoxName string (default "Speaker") and a ConnectorCount integer
 * (default 1), both stored as dependency properties. Whenever BoxName changes, its callback
 * removes characters from the end until the name fits in 16 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace 上位机控制程序1.Designer
{
    public class SpeakerBox : ContentControl
    {
      public static readonly DependencyProperty BoxNameProperty =
            DependencyProperty.Register(
                "BoxName",
                typeof(string),
                typeof(SpeakerBox),
                new FrameworkPropertyMetadata("Speaker",
                    new PropertyChangedCallback(BoxNamePropertyChanged)));

     

      public static readonly DependencyProperty ConnectorCountProperty =
         DependencyProperty.Register(
             "ConnectorCount",
             typeof(int),
             typeof(SpeakerBox),
              new FrameworkPropertyMetadata(1));

      public String BoxName
      {
          get
          {
              return (string)GetValue(BoxNameProperty);
          }
          set
          {
              SetValue(BoxNameProperty, value);
          }
      }

      public int ConnectorCount
      {
          get
          {
              return (int)GetValue(ConnectorCountProperty);
          }
          set
          {
              SetValue(ConnectorCountProperty, value);
          }
      }


      private static void BoxNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
      {
          string name = (string)e.NewValue;
          // Length is counted in Encoding.Default bytes, not characters: 20 one-byte characters
          // are cut to 16, while in a two-byte encoding a 9-character name (18 bytes) is cut to 8.
          byte[] NameToByte = System.Text.Encoding.Default.GetBytes(name);

          if (NameToByte.Length > 16)
          {
              do
              {
                  name = name.Remove(name.Length - 1);
                  NameToByte = System.Text.Encoding.Default.GetBytes(name);
              }
              while (NameToByte.Length > 16);

              // Writing the shortened name re-enters this callback, which then finds 16 bytes or
              // fewer and stops.
              obj.SetValue(BoxNameProperty, name);
          }
      }
    }
}
