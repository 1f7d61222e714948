/*
 * Keeps a WPF control's per-effect audio settings and reflects them in named XAML elements. Only
 * one effect page is visible at a time, chosen by EffectMode. Each enable flag shows or collapses
 * that effect's layout grid. Each level is rescaled with a per-effect base and factor and written
 * to the Tag of that effect's grid. InitializeNormalizer should run before the levels are set,
 * because a level's Tag is computed only when it is assigned. Two multi-value converters format
 * slider labels and compute a top margin from four bound numbers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Globalization;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for THXEffectControl.xaml
    /// </summary>
    public partial class THXEffectControl : UserControl
    {
        /// <summary>
        /// Each effect has a base (the raw minimum) and a factor (100 divided by the raw range).
        /// Until InitializeNormalizer replaces them, base 0 and factor 100 map a raw 0 to 1 onto 0
        /// to 100.
        /// </summary>
        private double SurroundNormalizerBase = 0;
        private double SurroundNormalizer = 100.0;

        private double CrystalizerNormalizerBase = 0;
        private double CrystalizerNormalizer = 100.0;

        private double BassNormalizerBase = 0;
        private double BassNormalizer = 100.0;

        private double DialogPlusNormalizerBase = 0;
        private double DialogPlusNormalizer = 100.0;

        private double SmartVolumeNormalizerBase = 0;
        private double SmartVolumeNormalizer = 100.0;

        private double SimpleSurroundNormalizerBase = 0;
        private double SimpleSurroundNormalizer = 100.0;

        /// <summary>
        /// These backing fields change only through the property setters. The setters never compare
        /// old and new values, so assigning the same value writes the UI again.
        /// </summary>
        private bool _surroundenable = false;
        private double _surroundlevel;

        private double _simplesurroundlevel;

        private bool _crystalizerenable = false;
        private double _crystalizerlevel;

        private bool _xbassenable = false;
        private double _xbasslevel;

        private bool _smartvolumeenable = false;
        private double _smartvolumelevel;

       

        private bool _dialogplusenable = false;
        private double _dialogpluslevel;


        /// <summary>
        /// ShowEffectPage reads these values. Surround and SimpleSurround share the gridCMSS page,
        /// and SimpleSurround has no enable flag or layout grid of its own.
        /// </summary>
        public enum THXEffectMode
        {
            THXEffectSurround = 1,
            THXEffectCrystalizer = 2,
            THXEffectBass = 3,
            THXEffectDialogPlus = 4,
            THXEffectSmartVolume = 5,
            THXEffectSimpleSurround = 6
        };

        public THXEffectMode EffectMode
        {
            // The setter calls ShowEffectPage on every assignment, even when the mode is
            // unchanged.
            set { _effectmode = value; ShowEffectPage(); }   // Set the effect mode of the effect control.
            get { return _effectmode; }
        }
        THXEffectMode _effectmode = THXEffectMode.THXEffectSurround;

        public bool SurroundEnable
        {
            set
            {
                _surroundenable = value;
                // This toggles only the layout grid. Which effect page is visible is decided
                // separately by EffectMode.
                gridCMSSLayout.Visibility = (_surroundenable ? Visibility.Visible : Visibility.Collapsed);
            }   // Control DSP surround module enable/disable state according to it's enable flag.
            get
            {
                return _surroundenable;
            }
        }
        public double SurroundLevel
        {
            set
            {
                _surroundlevel = value;
                // SurroundType is set through the type name, so every use of that converter shares
                // it, and whichever of SurroundLevel or SimpleSurroundLevel was set last decides
                // it. It is written before Tag so that anything reacting to the Tag change reads
                // the matching type.
                DoubleToCMSSFrontCenterSpkOpacityValueConverter.SurroundType = CTEffectCtrlSurroundType.SurroundType_CMSS;
                // Example: after InitializeNormalizer(Surround, 0, 50) the factor is 2, so a level
                // of 25 stores (25 - 0) * 2 = 50 as a boxed double.
                gridCMSS.Tag = (double)(_surroundlevel - SurroundNormalizerBase) * SurroundNormalizer;
            }   // Control surround feeling of DSP surround module.
            get
            {
                return _surroundlevel;
            }
        }

        public double SimpleSurroundLevel
        {
            set
            {
                _simplesurroundlevel = value;
                DoubleToCMSSFrontCenterSpkOpacityValueConverter.SurroundType = CTEffectCtrlSurroundType.SurroundType_Simple;
                // This writes the same gridCMSS.Tag as SurroundLevel, so the later of the two
                // assignments wins, but it scales with the simple surround base and factor.
                gridCMSS.Tag = (double)(_simplesurroundlevel - SimpleSurroundNormalizerBase) * SimpleSurroundNormalizer;
            }   // Control surround feeling of Simple surround module.
            get
            {
                return _simplesurroundlevel;
            }
        }

        public bool CrystalizerEnable
        {
            set
            {
                _crystalizerenable = value;
                gridCrystalizerLayout.Visibility = (_crystalizerenable ? Visibility.Visible : Visibility.Collapsed);
            }   // Control DSP sound crystalizer enable/disable state according to it's enable flag.
            get
            {
                return _crystalizerenable;
            }
        }
        public double CrystalizerLevel
        {
            set
            {
                _crystalizerlevel = value;
                // Same scaling as the other levels: (level - base) * factor, stored as a double in
                // the Tag.
                gridCrystalizer.Tag = (double)(_crystalizerlevel - CrystalizerNormalizerBase) * CrystalizerNormalizer;
            }   // Control DSP sound crystalizer level.
            get
            {
                return _crystalizerlevel;
            }
        }

        public bool XbassEnable
        {
            set
            {
                _xbassenable = value;
                gridXBassLayout.Visibility = (_xbassenable ? Visibility.Visible : Visibility.Collapsed);
            }   // Control DSP extra bass enable/disable state according to it's enable flag.
            get
            {
                return _xbassenable;
            }
        }

        public double XbassLevel
        {
            set
            {
                _xbasslevel = value;
                // Bass uses the BassNormalizer pair, which InitializeNormalizer sets for
                // THXEffectBass.
                gridXBass.Tag = (double)(_xbasslevel - BassNormalizerBase) * BassNormalizer;
            }   // Control DSP extra bass level.
            get
            {
                return _xbasslevel;
            }
        }

        public bool SmartVolumeEnable
        {
            set
            {
                _smartvolumeenable = value;
                gridSVMLayout.Visibility = (_smartvolumeenable ? Visibility.Visible : Visibility.Collapsed);
            }   // Control DSP smart volume leveler enable/disable state according to it's enable flag.
            get
            {
                return _smartvolumeenable;
            }
        }
        public double SmartVolumeLevel
        {
            set
            {
                _smartvolumelevel = value;
                // The value is rescaled with the smart volume pair and written to the gridSVM
                // page's Tag.
                gridSVM.Tag = (double)(_smartvolumelevel - SmartVolumeNormalizerBase) * SmartVolumeNormalizer;
            }   // Control DSP smart volume leveler level.
            get
            {
                return _smartvolumelevel;
            }
        }


        public bool DialogPlusEnable
        {
            set
            {
                _dialogplusenable = value;
                gridDialogPlusLayout.Visibility = (_dialogplusenable ? Visibility.Visible : Visibility.Collapsed);
            }   // Control DSP dialog plus enable/disable state according to it's enable flag.
            get
            {
                return _dialogplusenable;
            }
        }
        public double DialogPlusLevel
        {
            set
            {
                _dialogpluslevel = value;
                // The value is rescaled with the dialog plus pair and written to the
                // gridDialogPlus page's Tag.
                gridDialogPlus.Tag = (double)(_dialogpluslevel - DialogPlusNormalizerBase) * DialogPlusNormalizer;
            }   // Control DSP dialog plus level.
            get
            {
                return _dialogpluslevel;
            }
        }

        public enum THXEffectViewMode
        {
            THXEffectFullView = 1,
            THXEffectCtrlView = 2
        };

        public THXEffectViewMode ViewMode
        {
            set
            {
                _thxeffectviewmode = value;
                // Full view shows the surround and bass gradient images, and control view
                // collapses them. No other element depends on this mode here.
                Visibility thxVisibility = (value == THXEffectViewMode.THXEffectFullView ? Visibility.Visible : Visibility.Collapsed);
                imgSurroundGradient.Visibility = thxVisibility;
                imgXBassGradient.Visibility = thxVisibility;
            }
            get
            {
                return _thxeffectviewmode;
            }
        }
        THXEffectViewMode _thxeffectviewmode = THXEffectViewMode.THXEffectFullView;

        /// <summary>
        /// Constructor 
        /// </summary>
        public THXEffectControl()
        {
            InitializeComponent();

            // All enable fields start false, so the layouts are collapsed to match. The default
            // Surround page is then shown.
            gridCMSSLayout.Visibility = Visibility.Collapsed;
            gridCrystalizerLayout.Visibility = Visibility.Collapsed;
            gridXBassLayout.Visibility = Visibility.Collapsed;
            gridSVMLayout.Visibility = Visibility.Collapsed;
            gridDialogPlusLayout.Visibility = Visibility.Collapsed;
            ShowEffectPage();
        }
        public void ShowEffectPage()
        {
            // Every page is collapsed first, so that exactly one is left visible after the switch.
            gridCMSS.Visibility = Visibility.Collapsed;
            gridCrystalizer.Visibility = Visibility.Collapsed;
            gridDialogPlus.Visibility = Visibility.Collapsed;
            gridSVM.Visibility = Visibility.Collapsed;
            gridXBass.Visibility = Visibility.Collapsed;

            switch (_effectmode)
            {

                case THXEffectMode.THXEffectSurround:
                case THXEffectMode.THXEffectSimpleSurround:
                    gridCMSS.Visibility = Visibility.Visible;
                    break;
                case THXEffectMode.THXEffectCrystalizer:
                    gridCrystalizer.Visibility = Visibility.Visible;
                    break;
                case THXEffectMode.THXEffectBass:
                    gridXBass.Visibility = Visibility.Visible;
                    break;
                case THXEffectMode.THXEffectDialogPlus:
                    gridDialogPlus.Visibility = Visibility.Visible;
                    break;
                case THXEffectMode.THXEffectSmartVolume:
                    gridSVM.Visibility = Visibility.Visible;
                    break;
                // This branch catches integers cast to THXEffectMode that match no member, and
                // falls back to the surround page.
                default:    // View Default Surround Page
                    gridCMSS.Visibility = Visibility.Visible;
                    break;
            }
        }

        public void InitializeNormalizer(THXEffectMode AEffect, double AMinValue, double AMaxValue)
        {
            // Example: min -10 and max 10 give a factor of 5, so a later level of 0 maps to (0 -
            // -10) * 5 = 50. If min equals max, double division gives an infinite factor rather
            // than an exception. Tags already written keep their old values until the level is set
            // again.
            double tEffectViewRangeNormalizer = 100.0 / (AMaxValue - AMinValue);
            switch (AEffect)
            {
                case THXEffectMode.THXEffectSurround:
                    SurroundNormalizerBase = AMinValue;
                    SurroundNormalizer = tEffectViewRangeNormalizer;
                    break;
                case THXEffectMode.THXEffectSimpleSurround:
                    SimpleSurroundNormalizerBase = AMinValue;
                    SimpleSurroundNormalizer = tEffectViewRangeNormalizer;
                    break;
                case THXEffectMode.THXEffectCrystalizer:
                    CrystalizerNormalizerBase = AMinValue;
                    CrystalizerNormalizer = tEffectViewRangeNormalizer;
                    break;
                case THXEffectMode.THXEffectBass:
                    BassNormalizerBase = AMinValue;
                    BassNormalizer = tEffectViewRangeNormalizer;
                    break;
                case THXEffectMode.THXEffectDialogPlus:
                    DialogPlusNormalizerBase = AMinValue;
                    DialogPlusNormalizer = tEffectViewRangeNormalizer;
                    break;
                case THXEffectMode.THXEffectSmartVolume:
                    SmartVolumeNormalizerBase = AMinValue;
                    SmartVolumeNormalizer = tEffectViewRangeNormalizer;
                    break;
            }
        }
    }
    /// <summary>
    /// Builds a slider label from three bound values: the value type, the current value, and a
    /// divisor that only the percentage format uses.
    /// </summary>
    public class SliderLabelValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any count other than three, or any null entry, yields an empty string.
            if (values.Length == 3)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == null) return "";
                }

                try
                {
                    CTSliderValueType tSliderValueType = (CTSliderValueType)values[0];
                    switch (tSliderValueType)
                    {
                        case CTSliderValueType.CTSliderValuePercentage:
                            // Example: 30 and 60 give 0.5, which the 0% format multiplies by 100
                            // and rounds to "50%". The current culture is used, not the culture
                            // argument.
                            return string.Format("{0:0%}", System.Convert.ToDouble(values[1]) / System.Convert.ToDouble(values[2]));
                        case CTSliderValueType.CTSliderValueHz:
                            return System.Convert.ToInt32(values[1]) + "Hz";
                        case CTSliderValueType.CTSliderValuedB:
                            return System.Convert.ToInt32(values[1]) + "dB";
                        case CTSliderValueType.CTSliderValuePlusdB:
                            // Convert.ToInt32 rounds doubles to the nearest even integer, so 2.5
                            // becomes 2. Only positive values get a plus sign, so zero shows as
                            // "0dB".
                            int t = System.Convert.ToInt32(values[1]);
                            if (t > 0) return "+" + t + "dB";
                            else return t + "dB";
                        case CTSliderValueType.CTSliderValueDegree:
                            return System.Convert.ToInt32(values[1])+ "°";
                        default:
                            // Unknown value types return a boxed int rather than a string.
                            return System.Convert.ToInt32(values[1]);
                    }
                }
                catch (Exception)
                {
                    // An invalid cast of values[0] or a failed number conversion (bad format or
                    // overflow) both end here with an empty label.
                    return "";
                }
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way, so a binding using it must not write back.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Computes a Thickness whose only non-zero side is Top, from four bound numbers.
    /// </summary>
    public class ZeroLabelPositionValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Thickness tThickness = new Thickness(0);
            if (values.Length == 4)
            {
                try
                {
                    tThickness.Left = 0.0;
                    // Top is (v0 - v1) * v2 / (v2 - v3). Example: 100, 0, 10, -10 give 100 * 10 /
                    // 20 = 50. When v2 equals v3, the double division yields infinity or NaN
                    // instead of throwing, so the catch does not handle that case.
                    tThickness.Top = ((System.Convert.ToDouble(values[0]) - System.Convert.ToDouble(values[1])) * System.Convert.ToDouble(values[2]) / (System.Convert.ToDouble(values[2]) - System.Convert.ToDouble(values[3])));
                    tThickness.Right = 0.0;
                    tThickness.Bottom = 0.0;

                    return tThickness;
                }
                catch (Exception)
                {
                    // A conversion failure, or a value count other than four, returns a zero
                    // margin.
                    return tThickness;
                }
            }
            else
            {
                return tThickness;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Like the label converter, this one only converts from the sources to the target.
            throw new NotSupportedException();
        }

    }
}
