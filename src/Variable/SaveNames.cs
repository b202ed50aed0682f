/*
 * Keeps forty-eight string slots as WPF dependency properties on one object, each starting as the
 * text "Null", so that WPF bindings can show them and see when they change. Callers that only have
 * a number from 1 to 48 read a slot with getSaveName and write one with setSaveName; both methods
 * turn the number into the matching property through a switch. RestSaveNames puts every slot back
 * to "Null". All reads and writes go through DependencyObject.GetValue and SetValue, so they must
 * run on the thread that created the instance. The number of registered properties, the switch
 * cases and the reset list have to stay the same length, because nothing links them except the
 * numbers written in each one.
 */
using System.Windows;

namespace 上位机控制程序1.Variable
{
    /// <summary>
    /// Derives from DependencyObject because that base class provides the GetValue and SetValue
    /// storage behind every NameN property. It has no constructor of its own, so a new instance has
    /// all forty-eight slots at their registered default.
    /// </summary>
    internal class SaveNames : DependencyObject
    {
        /// <summary>
        /// Each registration ties a property name to this owner type once, when the class is first
        /// used. The name comes from nameof, so renaming the wrapper property also renames the
        /// registration. Registering the same name twice on the same owner throws, so a copied line
        /// must get its number changed in both places. The default is the four-letter text "Null",
        /// not a null reference, so an untouched slot never reads as null.
        /// </summary>
        public static readonly DependencyProperty Name1Property = DependencyProperty.Register(nameof(Name1), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        /// <summary>
        /// Same pattern as Name1Property, differing only in the number; every registration here
        /// uses the same "Null" default and the string type.
        /// </summary>
        public static readonly DependencyProperty Name2Property = DependencyProperty.Register(nameof(Name2), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name3Property = DependencyProperty.Register(nameof(Name3), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name4Property = DependencyProperty.Register(nameof(Name4), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name5Property = DependencyProperty.Register(nameof(Name5), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name6Property = DependencyProperty.Register(nameof(Name6), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name7Property = DependencyProperty.Register(nameof(Name7), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name8Property = DependencyProperty.Register(nameof(Name8), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name9Property = DependencyProperty.Register(nameof(Name9), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name10Property = DependencyProperty.Register(nameof(Name10), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name11Property = DependencyProperty.Register(nameof(Name11), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name12Property = DependencyProperty.Register(nameof(Name12), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name13Property = DependencyProperty.Register(nameof(Name13), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name14Property = DependencyProperty.Register(nameof(Name14), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name15Property = DependencyProperty.Register(nameof(Name15), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name16Property = DependencyProperty.Register(nameof(Name16), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name17Property = DependencyProperty.Register(nameof(Name17), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name18Property = DependencyProperty.Register(nameof(Name18), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name19Property = DependencyProperty.Register(nameof(Name19), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name20Property = DependencyProperty.Register(nameof(Name20), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name21Property = DependencyProperty.Register(nameof(Name21), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name22Property = DependencyProperty.Register(nameof(Name22), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name23Property = DependencyProperty.Register(nameof(Name23), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name24Property = DependencyProperty.Register(nameof(Name24), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        /// <summary>
        /// The middle of the run; each field name, nameof target and wrapper property share one
        /// number, and getSaveName and setSaveName map that same number to it.
        /// </summary>
        public static readonly DependencyProperty Name25Property = DependencyProperty.Register(nameof(Name25), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name26Property = DependencyProperty.Register(nameof(Name26), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name27Property = DependencyProperty.Register(nameof(Name27), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name28Property = DependencyProperty.Register(nameof(Name28), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name29Property = DependencyProperty.Register(nameof(Name29), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name30Property = DependencyProperty.Register(nameof(Name30), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name31Property = DependencyProperty.Register(nameof(Name31), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name32Property = DependencyProperty.Register(nameof(Name32), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name33Property = DependencyProperty.Register(nameof(Name33), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name34Property = DependencyProperty.Register(nameof(Name34), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name35Property = DependencyProperty.Register(nameof(Name35), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name36Property = DependencyProperty.Register(nameof(Name36), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name37Property = DependencyProperty.Register(nameof(Name37), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name38Property = DependencyProperty.Register(nameof(Name38), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name39Property = DependencyProperty.Register(nameof(Name39), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name40Property = DependencyProperty.Register(nameof(Name40), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name41Property = DependencyProperty.Register(nameof(Name41), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name42Property = DependencyProperty.Register(nameof(Name42), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name43Property = DependencyProperty.Register(nameof(Name43), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name44Property = DependencyProperty.Register(nameof(Name44), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name45Property = DependencyProperty.Register(nameof(Name45), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name46Property = DependencyProperty.Register(nameof(Name46), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        public static readonly DependencyProperty Name47Property = DependencyProperty.Register(nameof(Name47), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));
        /// <summary>
        /// Name48Property is the highest slot. The switches in getSaveName and setSaveName and the
        /// reset list all stop at 48, so adding a slot means adding a registration, a wrapper, a
        /// get case, a set case and a reset line.
        /// </summary>
        public static readonly DependencyProperty Name48Property = DependencyProperty.Register(nameof(Name48), typeof(string), typeof(SaveNames), new PropertyMetadata("Null"));

        /// <summary>
        /// Each wrapper only forwards to GetValue and SetValue. WPF bindings and XAML read and
        /// write the dependency property directly, without calling these accessors, so any extra
        /// logic placed in a setter here would not run when a bound value changes. SetValue throws
        /// if given a value that is not a string, and a null value is stored and read back as null.
        /// </summary>
        public string Name1 { get => (string)GetValue(Name1Property); set => SetValue(Name1Property, value); }
        public string Name2 { get => (string)GetValue(Name2Property); set => SetValue(Name2Property, value); }
        public string Name3 { get => (string)GetValue(Name3Property); set => SetValue(Name3Property, value); }
        public string Name4 { get => (string)GetValue(Name4Property); set => SetValue(Name4Property, value); }
        public string Name5 { get => (string)GetValue(Name5Property); set => SetValue(Name5Property, value); }
        public string Name6 { get => (string)GetValue(Name6Property); set => SetValue(Name6Property, value); }
        public string Name7 { get => (string)GetValue(Name7Property); set => SetValue(Name7Property, value); }
        public string Name8 { get => (string)GetValue(Name8Property); set => SetValue(Name8Property, value); }
        public string Name9 { get => (string)GetValue(Name9Property); set => SetValue(Name9Property, value); }
        public string Name10 { get => (string)GetValue(Name10Property); set => SetValue(Name10Property, value); }
        public string Name11 { get => (string)GetValue(Name11Property); set => SetValue(Name11Property, value); }
        public string Name12 { get => (string)GetValue(Name12Property); set => SetValue(Name12Property, value); }
        public string Name13 { get => (string)GetValue(Name13Property); set => SetValue(Name13Property, value); }
        public string Name14 { get => (string)GetValue(Name14Property); set => SetValue(Name14Property, value); }
        public string Name15 { get => (string)GetValue(Name15Property); set => SetValue(Name15Property, value); }
        public string Name16 { get => (string)GetValue(Name16Property); set => SetValue(Name16Property, value); }
        public string Name17 { get => (string)GetValue(Name17Property); set => SetValue(Name17Property, value); }
        public string Name18 { get => (string)GetValue(Name18Property); set => SetValue(Name18Property, value); }
        public string Name19 { get => (string)GetValue(Name19Property); set => SetValue(Name19Property, value); }
        public string Name20 { get => (string)GetValue(Name20Property); set => SetValue(Name20Property, value); }
        public string Name21 { get => (string)GetValue(Name21Property); set => SetValue(Name21Property, value); }
        public string Name22 { get => (string)GetValue(Name22Property); set => SetValue(Name22Property, value); }
        public string Name23 { get => (string)GetValue(Name23Property); set => SetValue(Name23Property, value); }
        /// <summary>
        /// Same forwarding wrapper as Name1, for slot 24; the number in the property name must
        /// match its registration field.
        /// </summary>
        public string Name24 { get => (string)GetValue(Name24Property); set => SetValue(Name24Property, value); }
        public string Name25 { get => (string)GetValue(Name25Property); set => SetValue(Name25Property, value); }
        public string Name26 { get => (string)GetValue(Name26Property); set => SetValue(Name26Property, value); }
        public string Name27 { get => (string)GetValue(Name27Property); set => SetValue(Name27Property, value); }
        public string Name28 { get => (string)GetValue(Name28Property); set => SetValue(Name28Property, value); }
        public string Name29 { get => (string)GetValue(Name29Property); set => SetValue(Name29Property, value); }
        public string Name30 { get => (string)GetValue(Name30Property); set => SetValue(Name30Property, value); }
        public string Name31 { get => (string)GetValue(Name31Property); set => SetValue(Name31Property, value); }
        public string Name32 { get => (string)GetValue(Name32Property); set => SetValue(Name32Property, value); }
        public string Name33 { get => (string)GetValue(Name33Property); set => SetValue(Name33Property, value); }
        public string Name34 { get => (string)GetValue(Name34Property); set => SetValue(Name34Property, value); }
        public string Name35 { get => (string)GetValue(Name35Property); set => SetValue(Name35Property, value); }
        public string Name36 { get => (string)GetValue(Name36Property); set => SetValue(Name36Property, value); }
        public string Name37 { get => (string)GetValue(Name37Property); set => SetValue(Name37Property, value); }
        public string Name38 { get => (string)GetValue(Name38Property); set => SetValue(Name38Property, value); }
        public string Name39 { get => (string)GetValue(Name39Property); set => SetValue(Name39Property, value); }
        public string Name40 { get => (string)GetValue(Name40Property); set => SetValue(Name40Property, value); }
        public string Name41 { get => (string)GetValue(Name41Property); set => SetValue(Name41Property, value); }
        public string Name42 { get => (string)GetValue(Name42Property); set => SetValue(Name42Property, value); }
        public string Name43 { get => (string)GetValue(Name43Property); set => SetValue(Name43Property, value); }
        public string Name44 { get => (string)GetValue(Name44Property); set => SetValue(Name44Property, value); }
        public string Name45 { get => (string)GetValue(Name45Property); set => SetValue(Name45Property, value); }
        public string Name46 { get => (string)GetValue(Name46Property); set => SetValue(Name46Property, value); }
        public string Name47 { get => (string)GetValue(Name47Property); set => SetValue(Name47Property, value); }
        /// <summary>
        /// Last wrapper. The get and set methods below reach every slot only through these
        /// forty-eight properties and never call GetValue directly.
        /// </summary>
        public string Name48 { get => (string)GetValue(Name48Property); set => SetValue(Name48Property, value); }


        //切换滤波名称
        public string getSaveName(int td)
        {
            // Maps a one-based number to its property. For example, getSaveName(5) returns Name5,
            // which is "Null" if it was never set and "abc" after setSaveName(5, "abc"). A number
            // outside 1 to 48, such as 0, -1 or 49, falls through to the default branch.
            switch (td)
            {
                // Numbering starts at 1, so case 1 is Name1 and there is no slot for 0; a caller
                // counting from zero has to add one first.
                case 1: return this.Name1;
                case 2: return this.Name2;
                case 3: return this.Name3;
                case 4: return this.Name4;
                case 5: return this.Name5;
                case 6: return this.Name6;
                case 7: return this.Name7;
                case 8: return this.Name8;
                case 9: return this.Name9;
                case 10: return this.Name10;
                case 11: return this.Name11;
                case 12: return this.Name12;
                case 13: return this.Name13;
                case 14: return this.Name14;
                case 15: return this.Name15;
                case 16: return this.Name16;
                case 17: return this.Name17;
                case 18: return this.Name18;
                case 19: return this.Name19;
                case 20: return this.Name20;
                case 21: return this.Name21;
                case 22: return this.Name22;
                case 23: return this.Name23;
                // Each case returns the current value, including a null stored through
                // setSaveName, so the result can be null even though the default is "Null".
                case 24: return this.Name24;
                case 25: return this.Name25;
                case 26: return this.Name26;
                case 27: return this.Name27;
                case 28: return this.Name28;
                case 29: return this.Name29;
                case 30: return this.Name30;
                case 31: return this.Name31;
                case 32: return this.Name32;
                case 33: return this.Name33;
                case 34: return this.Name34;
                case 35: return this.Name35;
                case 36: return this.Name36;
                case 37: return this.Name37;
                case 38: return this.Name38;
                case 39: return this.Name39;
                case 40: return this.Name40;
                case 41: return this.Name41;
                case 42: return this.Name42;
                case 43: return this.Name43;
                case 44: return this.Name44;
                case 45: return this.Name45;
                case 46: return this.Name46;
                case 47: return this.Name47;
                // Case 48 is the last valid number and matches Name48Property, the highest
                // registration.
                case 48: return this.Name48;
                // An out-of-range number returns an empty string rather than the "Null" default,
                // so this result never matches a slot value that was reset or never set.
                default: return "";
            }
        }
        //设置滤波名称
        public void setSaveName(int td, string N_name)
        {
            // Writes the given text into the slot with the same one-based number. There is no
            // default branch, so a number outside 1 to 48 changes nothing and raises no error. A
            // caller that needs to know whether the write happened has to check the range itself.
            // A null N_name is stored as it is and is not replaced with "Null".
            switch (td)
            {
                // For example, setSaveName(1, "abc") stores "abc" in Name1, and getSaveName(1)
                // then returns "abc". The dependency property system sends a change notification
                // only when the new value differs from the old one, so writing the same text again
                // does not update bindings.
                case 1: this.Name1 = N_name; break;
                case 2: this.Name2 = N_name; break;
                case 3: this.Name3 = N_name; break;
                case 4: this.Name4 = N_name; break;
                case 5: this.Name5 = N_name; break;
                case 6: this.Name6 = N_name; break;
                case 7: this.Name7 = N_name; break;
                case 8: this.Name8 = N_name; break;
                case 9: this.Name9 = N_name; break;
                case 10: this.Name10 = N_name; break;
                case 11: this.Name11 = N_name; break;
                case 12: this.Name12 = N_name; break;
                case 13: this.Name13 = N_name; break;
                case 14: this.Name14 = N_name; break;
                case 15: this.Name15 = N_name; break;
                case 16: this.Name16 = N_name; break;
                case 17: this.Name17 = N_name; break;
                case 18: this.Name18 = N_name; break;
                case 19: this.Name19 = N_name; break;
                case 20: this.Name20 = N_name; break;
                case 21: this.Name21 = N_name; break;
                case 22: this.Name22 = N_name; break;
                // The order of the cases has no effect on the result. Only the pairing of each
                // number with its property matters, and it must stay the same as the pairing in
                // getSaveName.
                case 23: this.Name23 = N_name; break;
                case 24: this.Name24 = N_name; break;
                case 25: this.Name25 = N_name; break;
                case 26: this.Name26 = N_name; break;
                case 27: this.Name27 = N_name; break;
                case 28: this.Name28 = N_name; break;
                case 29: this.Name29 = N_name; break;
                case 30: this.Name30 = N_name; break;
                case 31: this.Name31 = N_name; break;
                case 32: this.Name32 = N_name; break;
                case 33: this.Name33 = N_name; break;
                case 34: this.Name34 = N_name; break;
                case 35: this.Name35 = N_name; break;
                case 36: this.Name36 = N_name; break;
                case 37: this.Name37 = N_name; break;
                case 38: this.Name38 = N_name; break;
                case 39: this.Name39 = N_name; break;
                case 40: this.Name40 = N_name; break;
                case 41: this.Name41 = N_name; break;
                case 42: this.Name42 = N_name; break;
                case 43: this.Name43 = N_name; break;
                case 44: this.Name44 = N_name; break;
                case 45: this.Name45 = N_name; break;
                case 46: this.Name46 = N_name; break;
                case 47: this.Name47 = N_name; break;
                // Case 48 ends the list. Any slot added later needs a matching case here as well
                // as in getSaveName, or writes to it will be ignored.
                case 48: this.Name48 = N_name; break;
            }
        }

        //数据复位
        public void RestSaveNames()
        {
            // Uses the same "Null" text as the registered default, so after a reset each slot
            // reads exactly as it did on a new instance. The values are written as local values
            // rather than removed with ClearValue, so each slot keeps an explicitly set "Null"
            // instead of falling back to the metadata default, although reading returns the same
            // text either way.
            string S= "Null";
            // Each assignment is a separate SetValue, so a reset sends up to forty-eight separate
            // change notifications, one for every slot whose value was not already "Null". Slots
            // that already hold "Null" send none.
            this.Name1 = S;
            this.Name2 = S;
            this.Name3 = S;
            this.Name4 = S;
            this.Name5 = S;
            this.Name6 = S;
            this.Name7 = S;
            this.Name8 = S;
            this.Name9 = S;
            this.Name10 = S;
            this.Name11 = S;
            this.Name12 = S;
            this.Name13 = S;
            this.Name14 = S;
            this.Name15 = S;
            this.Name16 = S;
            this.Name17 = S;
            this.Name18 = S;
            this.Name19 = S;
            this.Name20 = S;
            this.Name21 = S;
            this.Name22 = S;
            this.Name23 = S;
            // The assignments follow slot order, but any order gives the same end state because
            // each one writes a single independent property.
            this.Name24 = S;
            this.Name25 = S;
            this.Name26 = S;
            this.Name27 = S;
            this.Name28 = S;
            this.Name29 = S;
            this.Name30 = S;
            this.Name31 = S;
            this.Name32 = S;
            this.Name33 = S;
            this.Name34 = S;
            this.Name35 = S;
            this.Name36 = S;
            this.Name37 = S;
            this.Name38 = S;
            this.Name39 = S;
            this.Name40 = S;
            this.Name41 = S;
            this.Name42 = S;
            this.Name43 = S;
            this.Name44 = S;
            this.Name45 = S;
            this.Name46 = S;
            this.Name47 = S;
            // After this line every slot from 1 to 48 reads "Null" through both its wrapper
            // property and getSaveName, including slots that held null or an empty string before
            // the reset.
            this.Name48 = S;
        }
    }
}
