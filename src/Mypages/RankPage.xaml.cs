/*
 * A WPF page for editing two permission profiles, rank 0 and rank 1, each a set of 26 boolean
 * flags read through FileTools.RankConfig.RCDatas.getRankInfo. The radio buttons choose which
 * profile is shown. LoadRankData copies its flags into the check boxes. While rank 0 is shown,
 * RestrictRankData greys out each box whose rank 1 flag is false, and UnfreezeRankData enables
 * them all again for rank 1. After the user confirms, setRankData writes the boxes back into the
 * chosen profile. When rank 1 is saved, its false flags are also cleared in rank 0 before
 * RankConfig.setRanks saves the file.
 */
using System.Windows;
using System.Windows.Controls;

namespace 上位机控制程序1.Mypages
{
    /// <summary>
    /// RankPage.xaml 的交互逻辑
    /// </summary>
    public partial class RankPage : System.Windows.Controls.Page
    {
        public RankPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does the first setup for whichever radio button the XAML checks, because rb_rank_Checked
        /// ignores events raised before the page is loaded. Restrict and load touch different
        /// properties (IsEnabled and IsChecked), so their order here does not change the result.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //load rank data

            if (rb_rank0.IsChecked == true)
            {
                RestrictRankData(1);
                LoadRankData(0);
            }
            else if (rb_rank1.IsChecked == true)
            {
                UnfreezeRankData();
                LoadRankData(1);
            }

            // When getRank returns 1, the rank 1 option is hidden, so only the rank 0 radio button
            // stays visible.
            if (Uesr.getRank() == 1)
            {
                rb_rank1.Visibility = Visibility.Collapsed;
            }

            // Hiding these two boxes does not stop their flags being loaded and saved; they keep
            // whatever value the profile already holds.
            if (Uesr.IsMIDARA_Software())
            {
                cb_preMir.Visibility = Visibility.Collapsed;
                cb_inDEQ.Visibility = Visibility.Collapsed;
            }

        }


        /// <summary>
        /// load rank data
        /// </summary>
        private void LoadRankData(int num)
        {
            // With no rank data loaded the boxes keep their XAML defaults and nothing is shown or
            // changed.
            if (FileTools.RankConfig.RCDatas == null)
            {
                return;
            }
            FileTools.RankConfig_Info info = FileTools.RankConfig.RCDatas.getRankInfo(num);

            // Each box is tied to one flag. The pairing must stay identical in setRankData,
            // RestrictRankData and SetRank1Data_Rank2, so a new flag needs a line in all four
            // methods. Note that cb_outTrim maps to out_Vol and cb_fir to out_FIR.
            this.cb_baseLock.IsChecked = info.basic_Lock;
            this.cb_baseStandy.IsChecked = info.basic_Standby;
            this.cb_inGain.IsChecked = info.input_Gain;
            this.cb_inDelay.IsChecked = info.input_Delay;
            this.cb_inSource.IsChecked = info.input_source;
            this.cb_inVol.IsChecked = info.input_Vol;
            this.cb_inEQ.IsChecked = info.input_EQ;
            this.cb_inDEQ.IsChecked = info.input_DEQ;
            this.cb_inMute.IsChecked = info.input_Mute;
            this.cb_inMix.IsChecked = info.input_Mixing;
            this.cb_fir.IsChecked = info.out_FIR;
            this.cb_outTrim.IsChecked = info.out_Vol;
            this.cb_outDelay.IsChecked = info.out_Delay;
            this.cb_outEQ.IsChecked = info.out_OEQ;
            this.cb_outPhase.IsChecked = info.out_Phase;
            this.cb_outLimiter.IsChecked = info.out_limiter;
            this.cb_outCPCR.IsChecked = info.out_CPCR;
            this.cb_outNoise.IsChecked = info.out_Noise;
            this.cb_outMute.IsChecked = info.out_mute;
            this.cb_outFilter.IsChecked = info.out_filter;
            this.cb_outBridge.IsChecked = info.out_bridge;
            this.cb_preSet.IsChecked = info.pre_Preset;
            this.cb_preReset.IsChecked = info.pre_Reset;
            this.cb_preClear.IsChecked = info.pre_Clear;
            this.cb_preSpe.IsChecked = info.pre_Speaker;
            this.cb_preMir.IsChecked = info.pre_Mirror;

        }

        /// <summary>
        /// set rank data
        /// </summary>
        private void setRankData(int num)
        {
            // Without rank data nothing is written and setRanks is not called, so the save is
            // skipped silently.
            if (FileTools.RankConfig.RCDatas == null)
            {
                return;
            }

            // The box states are assigned into the object returned here, and setRanks afterwards
            // saves the configuration.
            FileTools.RankConfig_Info info = FileTools.RankConfig.RCDatas.getRankInfo(num);

            // Reading IsChecked.Value requires every box to hold true or false. A null IsChecked,
            // as a three-state box allows, would throw here before anything is saved.
            info.basic_Lock = this.cb_baseLock.IsChecked.Value;
            info.basic_Standby = this.cb_baseStandy.IsChecked.Value;
            info.input_Gain = this.cb_inGain.IsChecked.Value;
            info.input_Delay = this.cb_inDelay.IsChecked.Value;
            info.input_source = this.cb_inSource.IsChecked.Value;
            info.input_Vol = this.cb_inVol.IsChecked.Value;
            info.input_EQ = this.cb_inEQ.IsChecked.Value;
            info.input_DEQ = this.cb_inDEQ.IsChecked.Value;
            info.input_Mute = this.cb_inMute.IsChecked.Value;
            info.input_Mixing = this.cb_inMix.IsChecked.Value;
            info.out_FIR = this.cb_fir.IsChecked.Value;
            info.out_Vol = this.cb_outTrim.IsChecked.Value;
            info.out_Delay = this.cb_outDelay.IsChecked.Value;
            info.out_OEQ = this.cb_outEQ.IsChecked.Value;
            info.out_Phase = this.cb_outPhase.IsChecked.Value;
            info.out_limiter = this.cb_outLimiter.IsChecked.Value;
            info.out_CPCR = this.cb_outCPCR.IsChecked.Value;
            info.out_Noise = this.cb_outNoise.IsChecked.Value;
            info.out_mute = this.cb_outMute.IsChecked.Value;
            info.out_filter = this.cb_outFilter.IsChecked.Value;
            info.out_bridge = this.cb_outBridge.IsChecked.Value;
            info.pre_Preset = this.cb_preSet.IsChecked.Value;
            info.pre_Reset = this.cb_preReset.IsChecked.Value;
            info.pre_Clear = this.cb_preClear.IsChecked.Value;
            info.pre_Speaker = this.cb_preSpe.IsChecked.Value;
            info.pre_Mirror = this.cb_preMir.IsChecked.Value;

            // Saving rank 1 also narrows rank 0. For example, if input_EQ is now false for rank 1,
            // rank 0's input_EQ is forced to false as well, and both profiles go into the same
            // setRanks call.
            if (num == 1)
            {
                SetRank1Data_Rank2();
            }

            //save file
            FileTools.RankConfig.setRanks();
        }

        #region (rb_rank_checked)

        /// <summary>
        /// Shared handler for both radio buttons. Checked can fire while the XAML is still being
        /// applied, before the page is loaded, so those early events are ignored.
        /// </summary>
        private void rb_rank_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }

            // The handler dispatches on the control's x:Name, so renaming a radio button in XAML
            // means updating these case labels. Any other name falls through to the default and
            // does nothing.
            RadioButton rb = sender as RadioButton;
            switch (rb.Name)
            {
                case "rb_rank0":
                    LoadRankData(0);
                    RestrictRankData(1);
                    break;
                case "rb_rank1":
                    LoadRankData(1);
                    UnfreezeRankData();
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region restrict and unfreeze rank data

        /// <summary>
        /// A flag value of true enables the box and false disables it; IsChecked is left untouched.
        /// For example, if rank 0 has out_Noise on but rank 1 has it off, cb_outNoise stays checked
        /// but greyed until rank 1 is saved and SetRank1Data_Rank2 clears it.
        /// </summary>
        private void RestrictRankData(int num)
        {
            if (FileTools.RankConfig.RCDatas == null)
            {
                return;
            }

            FileTools.RankConfig_Info info = FileTools.RankConfig.RCDatas.getRankInfo(num);

            this.cb_baseLock.IsEnabled = info.basic_Lock;
            this.cb_baseStandy.IsEnabled = info.basic_Standby;
            this.cb_inGain.IsEnabled = info.input_Gain;
            this.cb_inDelay.IsEnabled = info.input_Delay;
            this.cb_inSource.IsEnabled = info.input_source;
            this.cb_inVol.IsEnabled = info.input_Vol;
            this.cb_inEQ.IsEnabled = info.input_EQ;
            this.cb_inDEQ.IsEnabled = info.input_DEQ;
            this.cb_inMute.IsEnabled = info.input_Mute;
            this.cb_inMix.IsEnabled = info.input_Mixing;
            this.cb_fir.IsEnabled = info.out_FIR;
            this.cb_outTrim.IsEnabled = info.out_Vol;
            this.cb_outDelay.IsEnabled = info.out_Delay;
            this.cb_outEQ.IsEnabled = info.out_OEQ;
            this.cb_outPhase.IsEnabled = info.out_Phase;
            this.cb_outLimiter.IsEnabled = info.out_limiter;
            this.cb_outCPCR.IsEnabled = info.out_CPCR;
            this.cb_outNoise.IsEnabled = info.out_Noise;
            this.cb_outMute.IsEnabled = info.out_mute;
            this.cb_outFilter.IsEnabled = info.out_filter;
            this.cb_outBridge.IsEnabled = info.out_bridge;
            this.cb_preSet.IsEnabled = info.pre_Preset;
            this.cb_preReset.IsEnabled = info.pre_Reset;
            this.cb_preClear.IsEnabled = info.pre_Clear;
            this.cb_preSpe.IsEnabled = info.pre_Speaker;
            this.cb_preMir.IsEnabled = info.pre_Mirror;

        }

        /// <summary>
        /// Needs no rank data, so it still runs when RCDatas is null and leaves every box editable.
        /// </summary>
        private void UnfreezeRankData()
        {
            this.cb_baseLock.IsEnabled = true;
            this.cb_baseStandy.IsEnabled = true;
            this.cb_inGain.IsEnabled = true;
            this.cb_inDelay.IsEnabled = true;
            this.cb_inSource.IsEnabled = true;
            this.cb_inVol.IsEnabled = true;
            this.cb_inEQ.IsEnabled = true;
            this.cb_inDEQ.IsEnabled = true;
            this.cb_inMute.IsEnabled = true;
            this.cb_inMix.IsEnabled = true;
            this.cb_fir.IsEnabled = true;
            this.cb_outTrim.IsEnabled = true;
            this.cb_outDelay.IsEnabled = true;
            this.cb_outEQ.IsEnabled = true;
            this.cb_outPhase.IsEnabled = true;
            this.cb_outLimiter.IsEnabled = true;
            this.cb_outCPCR.IsEnabled = true;
            this.cb_outNoise.IsEnabled = true;
            this.cb_outMute.IsEnabled = true;
            this.cb_outFilter.IsEnabled = true;
            this.cb_outBridge.IsEnabled = true;
            this.cb_preSet.IsEnabled = true;
            this.cb_preReset.IsEnabled = true;
            this.cb_preClear.IsEnabled = true;
            this.cb_preSpe.IsEnabled = true;
            this.cb_preMir.IsEnabled = true;
        }
        #endregion

        /// <summary>
        /// One-way and only clearing: a false flag in rank 1 turns the same rank 0 flag off, while
        /// a true flag leaves rank 0 as it is. For example, ri1.pre_Clear false with ri0.pre_Clear
        /// true gives false, and ri1.pre_Clear true keeps ri0.pre_Clear true. It is called from
        /// setRankData before the file is saved.
        /// </summary>
        private void SetRank1Data_Rank2()
        {//rank1中不可用的参数，在rank0中同样设为不可用

            if (FileTools.RankConfig.RCDatas == null)
            {
                return;
            }
            FileTools.RankConfig_Info ri0 = FileTools.RankConfig.RCDatas.getRankInfo(0);
            FileTools.RankConfig_Info ri1 = FileTools.RankConfig.RCDatas.getRankInfo(1);


            if (ri1.basic_Lock == false)
            {
                ri0.basic_Lock = false;
            }
            if (ri1.basic_Standby == false)
            {
                ri0.basic_Standby =false;
            }
            if (ri1.input_Gain == false)
            {
                ri0.input_Gain = false;
            }
            if (ri1.input_Delay == false)
            {
                ri0.input_Delay = false;
            }
            if (ri1.input_source == false)
            {
                ri0.input_source =false;
            }
            if (ri1.input_Vol == false)
            {
                ri0.input_Vol =false;
            }
            if (ri1.input_EQ == false)
            {
                ri0.input_EQ =false;
            }
            if (ri1.input_DEQ == false)
            {
                ri0.input_DEQ =false;
            }
            if (ri1.input_Mute == false)
            {
                ri0.input_Mute =false;
            }
            if (ri1.input_Mixing == false)
            {
                ri0.input_Mixing =false;
            }
            if (ri1.out_FIR == false)
            {
                ri0.out_FIR =false;
            }
            if (ri1.out_Vol == false)
            {
                ri0.out_Vol =false;
            }
            if (ri1.out_Delay == false)
            {
                ri0.out_Delay =false ;
            }
            if (ri1.out_OEQ == false)
            {
                ri0.out_OEQ =false;
            }
            if (ri1.out_Phase == false)
            {
                ri0.out_Phase =false;
            }
            if (ri1.out_limiter == false)
            {
                ri0.out_limiter =false;
            }
            if (ri1.out_CPCR == false)
            {
                ri0.out_CPCR =false;
            }
            if (ri1.out_Noise == false)
            {
                ri0.out_Noise =false;
            }
            if (ri1.out_mute == false)
            {
                ri0.out_mute =false;
            }
            if (ri1.out_filter == false)
            {
                ri0.out_filter =false;
            }
            if (ri1.out_bridge == false)
            {
                ri0.out_bridge =false;
            }
            if (ri1.pre_Preset == false)
            {
                ri0.pre_Preset =false;
            }
            if (ri1.pre_Reset == false)
            {
                ri0.pre_Reset =false;
            }
            if (ri1.pre_Clear == false)
            {
                ri0.pre_Clear =false;
            }
            if (ri1.pre_Speaker == false)
            {
                ri0.pre_Speaker =false;
            }
            if (ri1.pre_Mirror == false)
            {
                ri0.pre_Mirror =false;
            }
        }
        /// <summary>
        /// Asks for confirmation with the text of the save_tip resource, which FindResource
        /// requires to exist. It then saves only the profile whose radio button is checked; if
        /// neither is checked, nothing is written.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.Show_isokWindow((string)this.FindResource("save_tip")) == true)
            {
                if (rb_rank0.IsChecked == true)
                {
                    setRankData(0);
                }
                else if (rb_rank1.IsChecked == true)
                {
                    setRankData(1);
                }
            }
        }
    }
}
