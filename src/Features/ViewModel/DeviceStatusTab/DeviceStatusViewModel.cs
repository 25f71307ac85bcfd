/*
 * Builds and maintains the device-options state for a printer's status tab. It reads the model's
 * GPD data and the stored comma-separated DeviceOptions string, builds one DeviceOptions row per
 * non-punch GPD property, and exposes the rows, punch choice and memory and RAM bounds as bindable
 * properties. A user toggle goes through UpdateCheckDevice, which stores the change and then
 * reruns SetConstraints; those passes check, clear, enable or disable dependent rows and write
 * each change back to the stored string. DoAutoConfigureProcess queries the printer over SNMP on a
 * background task, and AutoConfigure rebuilds the stored string and row selection from the reply
 * before rerunning the same passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using Jalrovik.Driver.DeviceSettingsApp.Data;
using Jalrovik.Driver.DeviceSettingsApp.Discovery.Snmp;
using Jalrovik.Driver.DeviceSettingsApp.Features.Model;
using Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceDiscoveryTab;
using Jalrovik.Driver.DeviceSettingsApp.Helpers;
using Jalrovik.Driver.DeviceSettingsApp.Properties;

using SnmpSharpNet;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel.DeviceStatusTab
{
    internal class DeviceStatusViewModel : PrinterPropertiesViewModel
    {
        #region Variables
        /// <summary>
        /// Created lazily by Instance on first read; every later read returns this same object.
        /// </summary>
        private static DeviceStatusViewModel _Instance;
        private List<string> _Options;
        /// <summary>
        /// Several of these name constants do double duty. Besides naming the change notification,
        /// Options, DeviceOptions, PunchCount, MemorySize, HDDSize, RAMSize and RDiskSize are the
        /// keys passed to GetPropertyValue and SetPropertyValue, so renaming one changes which
        /// stored value is read or written.
        /// </summary>
        protected const string OptionsProperty = "Options";
        /// <summary>
        /// Split form of the stored DeviceOptions string. Its entries are the map keys that
        /// InstallUninstallDevice writes, and they are compared with GPD property names when rows
        /// are built.
        /// </summary>
        private List<string> _DeviceOptions;
        protected const string DeviceOptionsProperty = "DeviceOptions";
        /// <summary>
        /// One row per non-punch GPD printer property, rebuilt from scratch by each
        /// InitializeFromQpBag. Every constraint pass looks rows up here by OptionName.
        /// </summary>
        private List<DeviceOptions> _AvailableOptions;
        protected const string AvailableOptionsProperty = "AvailableOptions";
        /// <summary>
        /// Working punch choice. It can differ from _SelectedPunch until InstallUninstallPunch
        /// commits it, and ResetPunch copies the committed value back.
        /// </summary>
        private DeviceOptionsData.PunchOptions _PunchCount;
        protected const string PunchCountProperty = "PunchCount";
        private DeviceOptionsData.PunchOptions _SelectedPunch;
        protected const string SelectedPunchProperty = "SelectedPunch";
        private int _MemorySize;
        protected const string MemorySizeProperty = "MemorySize";
        private int _HDDSize;
        protected const string HDDSizeProperty = "HDDSize";
        /// <summary>
        /// Allowed storage sizes parsed from GlobalSettings.MemSize; HDDSize is forced onto one of
        /// these entries.
        /// </summary>
        private List<int> _MemoryList;
        private bool _MemorySizeVisibility;
        protected const string MemorySizeVisibilityProperty = "MemorySizeVisibility";
        private int _RAMSize;
        protected const string RAMSizeProperty = "RAMSize";
        private int _RDiskSize;
        protected const string RDiskSizeProperty = "RDiskSize";
        private int _RamIncrementValue;
        protected const string RamIncrementValueProperty = "RamIncrementValue";
        /// <summary>
        /// RamMinValue is set to 1 on each load. RamMaxValue is derived from RAMSize and
        /// GlobalSettings.MaxRamSizeDeduct, and is then raised to at least the minimum.
        /// </summary>
        private int _RamMinValue;
        protected const string RamMinValueProperty = "RamMinValue";
        private int _RamMaxValue;
        protected const string RamMaxValueProperty = "RamMaxValue";
        private bool _RamMemorySizeVisibility;
        protected const string RamMemorySizeVisibilityProperty = "RamMemorySizeVisibility";
        private bool _IsRamEnabled;
        protected const string IsRamEnabledProperty = "IsRamEnabled";
        /// <summary>
        /// True while DoAutoConfigureProcess runs. Each path that follows its background task
        /// clears it.
        /// </summary>
        private bool _IsBusyAutoConfiguring;
        protected const string IsBusyAutoConfiguringProperty = "IsBusyAutoConfiguring";
        protected const string ModelNameProperty = "ModelName";
        protected string MemoryListProperty = "MemoryList";
        /// <summary>
        /// GPD constraint combinations whose Feature is a key of DeviceOptionValuesMap.
        /// CreateCassetteConstraints fills the list and SetInvalidCombinationConstraints reads it.
        /// </summary>
        private List<GpdConstraintCombination> _CassetteConstraints;
        protected const string CassetteConstraintsProperty = "CassetteConstraints";
        #endregion

        #region Properties
        /// <summary>
        /// Lazy singleton accessor. The first read runs the constructor, which loads data only if
        /// UPD is configured at that moment.
        /// </summary>
        public static DeviceStatusViewModel Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DeviceStatusViewModel();
                }
                return _Instance;
            }
        }

        public List<string> Options
        {
            get { return _Options; }
            set
            {
                // Lists compare by reference in this and the other list setters. Assigning a
                // freshly built list therefore always raises the notification, even when its
                // contents are unchanged.
                if (_Options == value)
                {
                    return;
                }

                _Options = value;
                RaisePropertyChanged(OptionsProperty);
            }
        }

        public List<string> DeviceOptions
        {
            get { return _DeviceOptions; }
            set
            {
                if (_DeviceOptions == value)
                {
                    return;
                }

                _DeviceOptions = value;
                RaisePropertyChanged(DeviceOptionsProperty);
            }
        }

        public List<DeviceOptions> AvailableOptions
        {
            get { return _AvailableOptions; }
            set
            {
                if (_AvailableOptions == value)
                {
                    return;
                }

                _AvailableOptions = value;
                RaisePropertyChanged(AvailableOptionsProperty);
            }
        }

        public DeviceOptionsData.PunchOptions PunchCount
        {
            get
            {
                return _PunchCount;
            }
            set
            {
                if (_PunchCount == value)
                {
                    return;
                }
                _PunchCount = value;
                RaisePropertyChanged(PunchCountProperty);
            }
        }

        public DeviceOptionsData.PunchOptions SelectedPunch
        {
            get
            {
                return _SelectedPunch;
            }
            set
            {
                if (_SelectedPunch == value)
                {
                    return;
                }
                _SelectedPunch = value;
                RaisePropertyChanged(SelectedPunchProperty);
            }
        }

        public int MemorySize
        {
            get { return _MemorySize; }
            set
            {
                if (_MemorySize == value)
                {
                    return;
                }
                _MemorySize = value;
                RaisePropertyChanged(MemorySizeProperty);
            }
        }

        public int HDDSize
        {
            get { return _HDDSize; }
            set
            {
                if (_HDDSize == value)
                {
                    return;
                }
                _HDDSize = value;
                // Unlike most setters here, HDDSize also writes the new value to the stored
                // settings before notifying. Any assignment persists, including the fallback in
                // InitializeFromQpBag.
                SetPropertyValue(HDDSizeProperty, _HDDSize);
                RaisePropertyChanged(HDDSizeProperty);
            }
        }

        public List<int> MemoryList
        {
            get { return _MemoryList; }
            set
            {
                if (_MemoryList == value)
                {
                    return;
                }

                _MemoryList = value;
                RaisePropertyChanged(MemoryListProperty);
            }
        }

        public bool MemorySizeVisibility
        {
            get { return _MemorySizeVisibility; }
            set
            {
                if (_MemorySizeVisibility == value)
                {
                    return;
                }
                _MemorySizeVisibility = value;
                RaisePropertyChanged(MemorySizeVisibilityProperty);
            }
        }

        public int RAMSize
        {
            get { return _RAMSize; }
            set
            {
                if (_RAMSize == value)
                {
                    return;
                }
                _RAMSize = value;
                RaisePropertyChanged(RAMSizeProperty);
            }
        }

        public int RDiskSize
        {
            get
            {
                return _RDiskSize;
            }
            set
            {
                if (_RDiskSize == value)
                {
                    return;
                }
                _RDiskSize = value;
                // Like HDDSize, RDiskSize persists each change, whereas RAMSize only notifies.
                SetPropertyValue(RDiskSizeProperty, _RDiskSize);
                RaisePropertyChanged(RDiskSizeProperty);
            }
        }

        public int RamIncrementValue
        {
            get { return _RamIncrementValue; }
            set
            {
                if (_RamIncrementValue == value)
                {
                    return;
                }
                _RamIncrementValue = value;
                RaisePropertyChanged(RamIncrementValueProperty);
            }
        }

        public int RamMinValue
        {
            get { return _RamMinValue; }
            set
            {
                if (_RamMinValue == value)
                {
                    return;
                }
                _RamMinValue = value;
                RaisePropertyChanged(RamMinValueProperty);
            }
        }

        public int RamMaxValue
        {
            get { return _RamMaxValue; }
            set
            {
                if (_RamMaxValue == value)
                {
                    return;
                }
                _RamMaxValue = value;
                RaisePropertyChanged(RamMaxValueProperty);
            }
        }

        public bool RamMemorySizeVisibility
        {
            get
            {
                return _RamMemorySizeVisibility;
            }

            set
            {
                if (_RamMemorySizeVisibility == value)
                {
                    return;
                }
                _RamMemorySizeVisibility = value;
                RaisePropertyChanged(RamMemorySizeVisibilityProperty);
            }
        }

        /// <summary>
        /// Set from the RAMDisk row's installed state and from a RAMDisk entry in ExternalStorage.
        /// InstallUninstallDevice also flips it when the RAMDisk option is stored or removed.
        /// </summary>
        public bool IsRamEnabled
        {
            get
            {
                return _IsRamEnabled;
            }

            set
            {
                if (_IsRamEnabled == value)
                {
                    return;
                }
                _IsRamEnabled = value;
                RaisePropertyChanged(IsRamEnabledProperty);
            }
        }

        public bool IsBusyAutoConfiguring
        {
            get { return _IsBusyAutoConfiguring; }
            set
            {
                if (_IsBusyAutoConfiguring == value)
                {
                    return;
                }
                _IsBusyAutoConfiguring = value;
                RaisePropertyChanged(IsBusyAutoConfiguringProperty);
            }
        }

        /// <summary>
        /// Read fresh from Utility.LoadSpecificValue on every get. There is no backing field and
        /// this class raises no change notification for it.
        /// </summary>
        public string ModelName
        {
            get
            {
                return Convert.ToString(Utility.LoadSpecificValue(ModelNameProperty));
            }
        }

        public List<GpdConstraintCombination> CassetteConstraints
        {
            get { return _CassetteConstraints; }
            set
            {
                if (_CassetteConstraints == value)
                {
                    return;
                }
                _CassetteConstraints = value;
                RaisePropertyChanged(CassetteConstraintsProperty);
            }
        }
        #endregion

        #region Constructor
        public DeviceStatusViewModel()
        {
            // Rows and sizes are loaded only when both UPD flags are set. Otherwise every list
            // property stays null and the numeric ones stay zero until InitializeFromQpBag runs.
            if (!GlobalSettings.IsUPD)
            {
                return;
            }

            if (!GlobalSettings.IsUPDConfigured)
            {
                return;
            }

            InitializeFromQpBag();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds all tab state from the model's GPD data and the stored settings, then derives
        /// sizes and runs the constraint passes. It always returns STATUS_OK. Failures inside, such
        /// as an unparsable MemSize entry or a stored value that is not a boxed int, surface as
        /// exceptions instead.
        /// </summary>
        protected override ErrStatus InitializeFromQpBag()
        {

            // Punch is reset first, so a load with no stored punch entry ends at PunchNone rather
            // than keeping the previous load's value.
            PunchCount = DeviceOptionsData.PunchOptions.PunchNone;
            string strModelName = GlobalSettings.PrinterModelName;
            // With no cached model name, LoadPrinterProperties runs before the stored ModelName is
            // read. The name then gets a vendor prefix unless GlobalSettings.IsOEM, plus the ' v4
            // KX (' output type ')' suffix, and the result is what GpdReader receives.
            if (string.IsNullOrWhiteSpace(strModelName))
            {
                LoadPrinterProperties(LoadType.Options);
                strModelName = (string)GetPropertyValue(Enum.GetName(typeof(PrinterPropertyFeature), PrinterPropertyFeature.ModelName));
                if (!GlobalSettings.IsOEM)
                {
                    strModelName = "Jalrovik " + strModelName + " v4 KX (" + GlobalSettings.OutputType + ")";
                }
                else
                {
                    strModelName = strModelName + " v4 KX (" + GlobalSettings.OutputType + ")";
                }
            }
            var gpdData = new GpdReader(strModelName).GetGpdData();
            bool isNoOptionsInstalled = false;
            string strDeviceOptions = (string)GetPropertyValue(DeviceOptionsProperty);
            // Both a blank value and the literal 'None' set this flag, which later keeps every
            // multi-value row unchecked.
            if (string.IsNullOrWhiteSpace(strDeviceOptions) || (!string.IsNullOrWhiteSpace(strDeviceOptions) && strDeviceOptions.Equals("None")))
            {
                isNoOptionsInstalled = true;
            }
            // The split does not trim, so stored names must be comma-separated with no spaces;
            // "HardDisk,RAMDisk" gives "HardDisk" and "RAMDisk". "None" becomes a one-entry list,
            // which is why the flag above is checked as well. When the stored value is null,
            // DeviceOptions keeps its previous list, or starts empty on the first load.
            if (strDeviceOptions != null)
            {
                DeviceOptions = new List<string>(strDeviceOptions.Split(','));
            }
            else if (DeviceOptions == null)
            {
                DeviceOptions = new List<string>();
            }

            // Cassette constraints are collected before the rows exist and are applied only later,
            // by SetConstraints.
            CreateCassetteConstraints(gpdData);
            AvailableOptions = new List<DeviceOptions>();
            foreach (var gpdPrinterProp in gpdData.PrinterProperties)
            {
                bool isEnabled = true;
                bool isInstalled = false;

                // Punch properties never become rows. Their only effect is that a stored punch
                // name sets PunchCount, parsed case-insensitively. If several punch names are
                // stored, the last matching GPD property wins.
                if (gpdPrinterProp.Property.Contains("Punch"))
                {
                    if (DeviceOptions.Contains(gpdPrinterProp.Property))
                    {
                        PunchCount = (DeviceOptionsData.PunchOptions)Enum.Parse(typeof(DeviceOptionsData.PunchOptions), gpdPrinterProp.Property, true);
                    }

                    continue;
                }

                bool isOptional = true;
                // A property with exactly one option value is a fixed feature. Its row is not
                // optional, is always disabled, and is installed only if that value converts to
                // true. For example, 'True' or 'true' gives installed, while 'Yes' throws
                // FormatException and is treated as not installed.
                if (gpdPrinterProp.Options.Count == 1)
                {
                    isOptional = false;
                    try
                    {
                        isInstalled = Convert.ToBoolean(gpdPrinterProp.Options[0]);
                    }
                    catch(FormatException)
                    {
                        isInstalled = false;
                    }
                    isEnabled = false;
                }
                else
                {
                    // A multi-value property is user-selectable. It starts checked only when its
                    // GPD name appears in the stored list and the flag above is false.
                    if (DeviceOptions.Contains(gpdPrinterProp.Property) && (!isNoOptionsInstalled))
                    {
                        isInstalled = true;
                    }
                }
                AddNewAvailableOption(isOptional, isInstalled, isEnabled, gpdPrinterProp.Property, gpdPrinterProp.Constraints, false);
            }
            // The punch found while scanning also becomes the committed selection, so ResetPunch
            // returns to it.
            SelectedPunch = PunchCount;
            // Each comma-separated MemSize entry must parse as an integer; int.Parse throws on any
            // other entry, including an empty one. For example, '32,64,128' gives [32, 64, 128].
            MemoryList = GlobalSettings.MemSize.Split(',').Select(int.Parse).ToList();

            var hddsize = (int)GetPropertyValue(HDDSizeProperty);
            MemorySizeVisibility = true;
            if (MemoryList.Count <= 0)
            {
                MemorySizeVisibility = false;
            }
            else
            {
                // A stored size missing from the list falls back to the first entry. With [32, 64,
                // 128] and a stored 100, HDDSize becomes 32, and the setter writes 32 back.
                HDDSize = (!MemoryList.Contains(hddsize)) ? MemoryList[0] : hddsize;
            }

            RAMSize = (int)GetPropertyValue(RAMSizeProperty);
            RDiskSize = (int)GetPropertyValue(RDiskSizeProperty);

            RamMinValue = 1;
            var ramDeductValue = GlobalSettings.MaxRamSizeDeduct;

            // RamMaxValue depends on MaxRamSizeDeduct. A value of 0 selects a deduction of 9. A
            // value of 999 keeps the full RAMSize when GlobalSettings.RamSize is non-blank, and
            // otherwise hides the RAM size control. Any other value is subtracted. For example,
            // RAMSize 16 with 0 gives 16 - 9 = 7.
            if (ramDeductValue == 0)
            {
                ramDeductValue = 9;
                RamMaxValue = RAMSize - ramDeductValue;
            }
            else if (ramDeductValue == 999)
            {
                if (!string.IsNullOrWhiteSpace(GlobalSettings.RamSize))
                {
                    RamMaxValue = RAMSize;
                }
                else
                {
                    // RamMaxValue is not assigned in this branch, so it keeps its earlier value;
                    // the clamp below then raises it to at least 1.
                    RamMemorySizeVisibility = false;
                }
            }
            else
            {
                RamMaxValue = RAMSize - ramDeductValue;
            }

            // Clamp so the range is never inverted: RAMSize 8 with a deduction of 9 gives -1,
            // which becomes 1.
            if (RamMinValue > RamMaxValue)
            {
                RamMaxValue = RamMinValue;
            }

            // A default RAM size above the computed maximum overrides both values. With maximum 7
            // and default 8, RAMSize and RamMaxValue both become 8.
            var defaultRamSize = GlobalSettings.RAMDefaultSize;
            if (defaultRamSize > RamMaxValue)
            {
                RAMSize = defaultRamSize;
                RamMaxValue = RAMSize;
            }

            // ArrangeFalseConstraints must run before SetConstraints, because the detailed pass
            // reads the ConstraintsFalseUpdated lists it builds. Passing null applies the rules of
            // every optional row rather than one toggled row.
            ArrangeFalseConstraints();
            SetConstraints(null);


            return ErrStatus.STATUS_OK;
        }

        /// <summary>
        /// Keeps only GPD constraint combinations whose Feature has an entry in
        /// DeviceOptionValuesMap, so each kept entry can later be resolved to a row name. Each call
        /// replaces the list rather than appending to it.
        /// </summary>
        private void CreateCassetteConstraints(GpdData gpdData)
        {
            CassetteConstraints = new List<GpdConstraintCombination>();
            if(CassetteConstraints == null)
            {
                return;
            }
            foreach (var gpdPrinterProp in gpdData.DeviceConstraintCombinations)
            {
                if (DeviceOptionsData.DeviceOptionValuesMap.ContainsKey(gpdPrinterProp.Feature))
                {
                    CassetteConstraints.Add(gpdPrinterProp);
                }
            }
        }

        /// <summary>
        /// Applies each cassette constraint to its feature row. With Option 'True', the feature
        /// stays enabled if any listed prerequisite row is selected and unconstrained. It is
        /// disabled, cleared and unstored when every prerequisite row found fails. With any other
        /// Option, the feature's own row being unselected disables and clears each listed
        /// prerequisite; otherwise the prerequisite is enabled.
        /// </summary>
        private void SetInvalidCombinationConstraints()
        {
            bool IsNotSupportedCombination = false;
            if (CassetteConstraints == null || CassetteConstraints.Count <= 0 || AvailableOptions == null || AvailableOptions.Count <= 0)
            {
                return;
            }
            foreach (GpdConstraintCombination cassetteCons in CassetteConstraints)
            {
                string featureName = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Key.Equals(cassetteCons.Feature)).Value;

                // These finisher features are left out of this pass. AddNewAvailableOption gives
                // the same GPD names their special colour.
                if (cassetteCons.Feature == "4000SheetFinisher" || cassetteCons.Feature == "4000SheetFinisherDF7150" ||
                    cassetteCons.Feature == "4000SheetFinisherDF7130" || cassetteCons.Feature == "3000SheetFinisher" ||
                    cassetteCons.Feature == "1000SheetFinisher" || cassetteCons.Feature == "500SheetFinisher" || cassetteCons.Feature == "InnerFinisher")
                {
                    continue;
                }

                var cassetteFeature = AvailableOptions.FirstOrDefault(x => x.OptionName == featureName);
                if (cassetteFeature == null)
                {
                    continue;
                }

                foreach (var gpdPp in cassetteCons.ConstraintCombination)
                {
                    string constraintName = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Key.Equals(gpdPp.Property)).Value;
                    var cassettePreReq = AvailableOptions.FirstOrDefault(x => x.OptionName == constraintName);
                    // An entry without a row leaves the outcome of the entries before it.
                    if (cassettePreReq == null)
                    {
                        continue;
                    }
                    // The flag is reset for each prerequisite that has a row, and a success breaks
                    // out first, so the flag ends true only when no found prerequisite succeeded.
                    // For example, with A unselected and B selected, A sets the flag, B clears it
                    // and breaks, and the feature stays enabled.
                    IsNotSupportedCombination = false;

                    if (cassetteCons.Option.Equals("True"))
                    {
                        int index1 = AvailableOptions.FindIndex(x => x.OptionName == constraintName && x.IsSelected && !x.IsConstrained);
                        if (index1 >= 0)
                        {
                            cassetteFeature.IsEnabled = true;
                            break;
                        }
                        else
                        {
                            IsNotSupportedCombination = true;
                        }
                    }
                    else
                    {
                        // This FindIndex tests the feature row, not the prerequisite, so the
                        // prerequisite is disabled for as long as the feature is unchecked. The
                        // clear goes through InstallUninstallDevice so that the stored string
                        // matches the row.
                        int index1 = AvailableOptions.FindIndex(x => x.OptionName == featureName && !x.IsSelected);
                        if (index1 >= 0)
                        {
                            cassettePreReq.IsEnabled = false;
                            cassettePreReq.IsSelected = false;
                            cassettePreReq.IsConstrained = false;
                            InstallUninstallDevice(cassettePreReq.OptionName, cassettePreReq.IsSelected, cassettePreReq.IsConstrained);
                        }
                        else
                        {
                            cassettePreReq.IsEnabled = true;
                        }
                    }
                }
                if (IsNotSupportedCombination)
                {
                    cassetteFeature.IsEnabled = false;
                    cassetteFeature.IsSelected = false;
                    cassetteFeature.IsConstrained = false;
                    InstallUninstallDevice(cassetteFeature.OptionName, cassetteFeature.IsSelected, cassetteFeature.IsConstrained);
                }

            }
        }

        /// <summary>
        /// Returns false, allowing the side feeder, only when a PaperFeeder34 or
        /// LargeCapacityFeeder34 row is selected and not constrained. A null or empty row list, or
        /// only constrained selections, counts as disabled.
        /// </summary>
        private bool IsSideFeederDisabled()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var index1 = AvailableOptions.FindIndex(item =>
                {
                    return (item.OptionName == Resources.PaperFeeder34 && item.IsSelected == true && item.IsConstrained == false)
                    || (item.OptionName == Resources.LargeCapacityFeeder34 && item.IsSelected == true && item.IsConstrained == false);
                });
                if (index1 >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Tests the SheetFinisher4000 and SheetFinisher4000DF7150 rows. IsZFoldUnitDisabled and
        /// IsInserterDisabled below use the identical condition, so the folding unit, Z-fold unit
        /// and inserter are allowed or blocked together.
        /// </summary>
        private bool IsFoldingUnitDisabled()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var index1 = AvailableOptions.FindIndex(item =>
                {
                    return (item.OptionName == Resources.SheetFinisher4000 && item.IsSelected == true && item.IsConstrained == false) 
                    || (item.OptionName == Resources.SheetFinisher4000DF7150 && item.IsSelected == true && item.IsConstrained == false);
                });
                if (index1 >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsZFoldUnitDisabled()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var index1 = AvailableOptions.FindIndex(item => 
                {
                    return (item.OptionName == Resources.SheetFinisher4000 && item.IsSelected == true && item.IsConstrained == false)
                    || (item.OptionName == Resources.SheetFinisher4000DF7150 && item.IsSelected == true && item.IsConstrained == false);
                });
                if (index1 >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsInserterDisabled()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var index1 = AvailableOptions.FindIndex(item =>
                {
                    return (item.OptionName == Resources.SheetFinisher4000 && item.IsSelected == true && item.IsConstrained == false)
                    || (item.OptionName == Resources.SheetFinisher4000DF7150 && item.IsSelected == true && item.IsConstrained == false);
                });
                if (index1 >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Disabling clears the row's selection and takes it out of the stored DeviceOptions string.
        /// The three methods below follow the same pattern.
        /// </summary>
        private void DisableEnableSideFeeder()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var doptions = AvailableOptions.FirstOrDefault(item => item.OptionName == Resources.SideFeeder5);
                if (doptions == null)
                {
                    return;
                }
                // IsSelected has just been set false, so InstallUninstallDevice always takes its
                // remove path here, whatever IsConstrained holds.
                if (IsSideFeederDisabled())
                {
                    doptions.IsEnabled = false;
                    doptions.IsSelected = false;
                    InstallUninstallDevice(doptions.OptionName, doptions.IsSelected, doptions.IsConstrained);
                }
                else
                {
                    // Enabling only makes the row selectable; its checked state is left as it was.
                    doptions.IsEnabled = true;
                }
            }
        }

        private void DisableEnableFoldingUnit()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var doptions = AvailableOptions.FirstOrDefault(item => item.OptionName == Resources.FoldingUnit);
                if (doptions == null)
                {
                    return;
                }
                // Same pattern as the side feeder, with a missing FoldingUnit row leaving
                // everything unchanged.
                if (IsFoldingUnitDisabled())
                {
                    doptions.IsEnabled = false;
                    doptions.IsSelected = false;
                    InstallUninstallDevice(doptions.OptionName, doptions.IsSelected, doptions.IsConstrained);
                }
                else
                {
                    doptions.IsEnabled = true;
                }
            }
        }

        private void DisableEnableZFoldUnit()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var doptions = AvailableOptions.FirstOrDefault(item => item.OptionName == Resources.ZFoldUnit);
                if (doptions == null)
                {
                    return;
                }
                // Same pattern for the ZFoldUnit row.
                if (IsZFoldUnitDisabled())
                {
                    doptions.IsEnabled = false;
                    doptions.IsSelected = false;
                    InstallUninstallDevice(doptions.OptionName, doptions.IsSelected, doptions.IsConstrained);
                }
                else
                {
                    doptions.IsEnabled = true;
                }
            }
        }

        private void DisableEnableInserter()
        {
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                var doptions = AvailableOptions.FirstOrDefault(item => item.OptionName == Resources.Inserter);
                if (doptions == null)
                {
                    return;
                }
                // Same pattern for the Inserter row.
                if (IsInserterDisabled())
                {
                    doptions.IsEnabled = false;
                    doptions.IsSelected = false;
                    InstallUninstallDevice(doptions.OptionName, doptions.IsSelected, doptions.IsConstrained);
                }
                else
                {
                    doptions.IsEnabled = true;
                }
            }
        }
        public void ResetPunch()
        {
            // Discards an uncommitted punch pick by restoring the value last committed through
            // InstallUninstallPunch or set during loading.
            PunchCount = SelectedPunch;
        }

        public void SetFinisherConstraints(Boolean bIsOn)
        {
            // Enables the FoldingUnit and Mailbox rows when bIsOn, and otherwise disables and
            // unchecks them. Only the rows change; the stored DeviceOptions string is not
            // rewritten here.
            if (AvailableOptions != null && AvailableOptions.Count > 0)
            {
                foreach (DeviceOptions doptions in AvailableOptions)
                {
                    var strDeviceOption = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Value.Equals(doptions.OptionName)).Key;
                    if (strDeviceOption == null)
                    {
                        // A row whose name has no map entry ends the whole method, so rows after
                        // it are not visited.
                        return;
                    }

                    if (doptions.OptionName == Resources.FoldingUnit || doptions.OptionName == Resources.Mailbox)
                    {
                        if (bIsOn == true)
                        {
                            doptions.IsEnabled = true;
                        }
                        else
                        {                            
                            doptions.IsEnabled = false;
                            doptions.IsSelected = false;
                        }
                    }
                }
            }
        }

        public void InstallUninstallPunch()
        {
            // Commits PunchCount. It strips every punch name from the stored list, appends the
            // current one unless it is PunchNone, stores the joined string and records it as
            // SelectedPunch. A stored blank or 'None' starts from an empty list, so 'None' is not
            // carried into the result.
            string strDeviceOption = (string)GetPropertyValue(DeviceOptionsProperty);
            List<string> strDeviceOptionsList;
            if (string.IsNullOrWhiteSpace(strDeviceOption) || (strDeviceOption.Equals("None")))
            {
                strDeviceOptionsList = new List<string>();
            }
            else
            {
                strDeviceOptionsList = (strDeviceOption.Split(',')).ToList();
            }

            // Names are looked up for the integer values 2 through the member count. A value with
            // no member yields null, which Contains never matches, so only members whose values
            // lie in that range are stripped.
            int punchTypeCount = Enum.GetNames(typeof(DeviceOptionsData.PunchOptions)).Length;
            for (int punchCount = 2; punchCount <= punchTypeCount; punchCount++)
            {
                string strPunchName = Enum.GetName(typeof(DeviceOptionsData.PunchOptions), punchCount);
                if (strDeviceOptionsList.Contains(strPunchName))
                {
                    strDeviceOptionsList.Remove(strPunchName);
                }
            }

            string strPunchName1 = Enum.GetName(typeof(DeviceOptionsData.PunchOptions), PunchCount);
            if (PunchCount != DeviceOptionsData.PunchOptions.PunchNone)
            {
                strDeviceOptionsList.Add(strPunchName1);
            }
            // With nothing left, Join gives an empty string, and that empty string is stored.
            strDeviceOption = string.Join(",", strDeviceOptionsList);
            SelectedPunch = PunchCount;
            SetPropertyValue(DeviceOptionsProperty, strDeviceOption);
        }

        private void InstallUninstallDevice(string deviceOption, bool bInstall, bool bIsConstrained)
        {
            // Keeps the stored string in step with one row. deviceOption is the row name, and the
            // stored entry is the map key whose value equals it.
            var strDeviceOption = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Value.Equals(deviceOption)).Key;

            string deviceOptions = (string)GetPropertyValue(DeviceOptionsProperty);
            List<string> strDeviceOptionsList;
            if (string.IsNullOrWhiteSpace(deviceOptions) || (deviceOptions.Equals("None")))
            {
                strDeviceOptionsList = new List<string>();
            }
            else
            {
                strDeviceOptionsList = (deviceOptions.Split(',')).ToList();
            }
            // Only an unconstrained install adds the key. A constrained install falls to the
            // removal branch, so rows checked only because another option requires them stay out
            // of the stored string. If the key was already present, the original text is written
            // back unchanged.
            if (bInstall == true && bIsConstrained == false)
            {
                if (!strDeviceOptionsList.Contains(strDeviceOption))
                {
                    strDeviceOptionsList.Add(strDeviceOption);
                    deviceOptions = string.Join(",", strDeviceOptionsList);
                }

                if (deviceOption.Equals(Resources.RAMDisk))
                {
                    IsRamEnabled = true;
                }
                SetPropertyValue(DeviceOptionsProperty, deviceOptions);
            }
            else
            {
                // Removing a key that is not stored writes nothing and leaves IsRamEnabled
                // untouched.
                if (!strDeviceOptionsList.Contains(strDeviceOption))
                {
                    return;
                }

                strDeviceOptionsList.Remove(strDeviceOption);

                // Removing any finisher also removes every stored punch name and resets PunchCount
                // to PunchNone. SelectedPunch keeps its old value, so a later ResetPunch would
                // restore the earlier choice.
                if ((deviceOption == Resources.SheetFinisher4000) || (deviceOption == Resources.SheetFinisher3000) || (deviceOption == Resources.SheetFinisher1000)
                    || (deviceOption == Resources.SheetFinisher500) || (deviceOption == Resources.InnerFinisher)
                    || (deviceOption == Resources.SheetFinisher4000DF7150) || (deviceOption == Resources.SheetFinisher4000DF7130))
                {
                    int punchTypeCount = Enum.GetNames(typeof(DeviceOptionsData.PunchOptions)).Length;
                    for (int punchCount = 2; punchCount <= punchTypeCount; punchCount++)
                    {
                        string strPunchName = Enum.GetName(typeof(DeviceOptionsData.PunchOptions), punchCount);
                        if (strDeviceOptionsList.Contains(strPunchName))
                        {
                            strDeviceOptionsList.Remove(strPunchName);
                        }
                    }
                    PunchCount = DeviceOptionsData.PunchOptions.PunchNone;
                }
                if (deviceOption.Equals(Resources.RAMDisk))
                {
                    IsRamEnabled = false;
                }

                deviceOptions = string.Join(",", strDeviceOptionsList);
                SetPropertyValue(DeviceOptionsProperty, deviceOptions);
            }
        }

        public void UpdateCheckDevice(string deviceOption, bool bInstall, bool bIsConstrained)
        {
            // Entry point for one row toggle. The change is stored first, so the constraint passes
            // that follow start from the updated string. Those passes are scoped to that row plus
            // the side feeder, folding, Z-fold and inserter checks.
            InstallUninstallDevice(deviceOption, bInstall, bIsConstrained);
            SetConstraints(deviceOption);
        }

        private void AddNewAvailableOption(bool isOptional, bool isInstalled, bool isEnabled, string propertyName, List<string> constraints, bool isConstrained)
        {
            // Builds one row. A constraint entry has the form 'Name.True' or 'Name.False', or is a
            // comma-separated list of these. Names flagged exactly 'True' go to the true list and
            // all others to the false list. For example, ['A.True,B.False', 'C.True'] gives true
            // [A, C] and false [B].
            SolidColorBrush optionColor = new SolidColorBrush();
            optionColor.Color = Colors.Black;
            // Finisher rows are drawn blue, except when VendorID is 3 and ExtGroupID is 56; in
            // that case every row stays black.
            if ((GlobalSettings.VendorID != 3) || (GlobalSettings.ExtGroupID != 56))
            {
                if ((propertyName.Equals("4000SheetFinisher")) || (propertyName.Equals("4000SheetFinisherDF7150")) || (propertyName.Equals("4000SheetFinisherDF7130")) || (propertyName.Equals("3000SheetFinisher"))
               || (propertyName.Equals("1000SheetFinisher")) || (propertyName.Equals("500SheetFinisher")) || (propertyName.Equals("InnerFinisher")))
                {
                    optionColor.Color = Colors.Blue;
                }
            }

            // Any RAMDisk row shows the RAM size control, and an installed one also enables it.
            if (propertyName.Equals("RAMDisk"))
            {
                RamMemorySizeVisibility = true;
                if (isInstalled)
                {
                    IsRamEnabled = true;
                }
            }
            var constraintsTrue = new List<string>();
            var constraintsFalse = new List<string>();

            if (constraintsTrue == null || constraintsFalse == null)
            {
                return;
            }

            if (constraints != null && constraints.Count >= 1)
            {
                foreach (string constraint in constraints)
                {
                    if (constraint.Contains(','))
                    {
                        var subConstraints = new List<string>(constraint.Split(','));
                        if (subConstraints == null)
                        {
                            return;
                        }
                        foreach (string subConstraint in subConstraints)
                        {
                            // Inside a compound entry, each part must contain a '.', or reading
                            // index 1 throws IndexOutOfRangeException. A single entry without a
                            // '.' is skipped by the length test below.
                            string[] subconstdevice = subConstraint.Split('.');
                            if (subconstdevice[1] == "True")
                            {
                                constraintsTrue.Add(subconstdevice[0]);
                            }
                            else
                            {
                                constraintsFalse.Add(subconstdevice[0]);
                            }
                        }
                        continue;
                    }
                    else
                    {
                        string[] constdevice = constraint.Split('.');
                        if (constdevice.Length > 1)
                        {
                            if (constdevice[1] == "True")
                            {
                                constraintsTrue.Add(constdevice[0]);
                            }
                            else
                            {
                                constraintsFalse.Add(constdevice[0]);
                            }
                        }
                    }
                }
            }
            // If AvailableOptions is null, the row is not added and nothing reports it.
            if (AvailableOptions != null)
            {
                AvailableOptions.Add(new DeviceOptions(isOptional, isInstalled, isEnabled, propertyName, constraintsTrue, constraintsFalse, null, optionColor, isConstrained));
            }
        }

        private void ArrangeFalseConstraints()
        {
            // Inverts the false lists. When row X lists Y under ConstraintsFalse and Y is
            // optional, X's name is added to Y's ConstraintsFalseUpdated. SetDetailedConstraints
            // later passes that list to DisableConstraint, which keeps X enabled only while Y is
            // selected and unconstrained. For example, X with false list [key of Y] leaves
            // Y.ConstraintsFalseUpdated = [X].
            if (AvailableOptions == null || AvailableOptions.Count <= 0)
            {
                return;
            }

            foreach (DeviceOptions doptions in AvailableOptions)
            {

                foreach (string constraintDeviceFalse in doptions.ConstraintsFalse)
                {
                    var constraintDeviceFalseName = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Key.Equals(constraintDeviceFalse)).Value;
                    // An unmapped name or a missing row ends the whole pass, not just this entry,
                    // so rows after it get no inverted entries.
                    if (constraintDeviceFalseName == null)
                    {
                        return;
                    }

                    var deviceOptions = AvailableOptions.FirstOrDefault(item => item.OptionName == constraintDeviceFalseName);
                    if (deviceOptions == null)
                    {
                        return;
                    }

                    if (deviceOptions.IsOptional)
                    {
                        List<string> falseList = new List<string>();
                        falseList.Add(doptions.OptionName);

                        // A non-empty existing list is appended to; a null or empty one is
                        // replaced by a new one-item list.
                        if (deviceOptions.ConstraintsFalseUpdated != null && deviceOptions.ConstraintsFalseUpdated.Count != 0)
                        {
                            deviceOptions.ConstraintsFalseUpdated.Add(doptions.OptionName);
                        }
                        else
                        {
                            deviceOptions.ConstraintsFalseUpdated = falseList;
                        }
                    }
                }
            }
        }

        private void SetDetailedConstraints(string deviceOptionName)
        {

            // Applies the per-row rules to every optional row, or only to the named row when a
            // name is given. A row's true list names targets; an optional, enabled target is
            // checked and marked constrained while the row is selected and unconstrained, and is
            // cleared again when the row is unchecked. The row's inverted false list then goes to
            // DisableConstraint, and the row itself goes to HandlePaperFeederDisabling.
            if (AvailableOptions == null || AvailableOptions.Count <= 0)
            {
                return;
            }

            foreach (DeviceOptions doptions in AvailableOptions)
            {
                if (doptions.IsOptional)
                {
                    // With a name, other rows are skipped, and the return at the end stops once
                    // the named row is handled. A named row that is not optional is never handled.
                    if (!string.IsNullOrWhiteSpace(deviceOptionName) && (doptions.OptionName != deviceOptionName))
                    {
                        continue;
                    }

                    if (doptions.ConstraintsTrue != null && doptions.ConstraintsTrue.Count >= 1)
                    {
                        foreach (string constraintTrue in doptions.ConstraintsTrue)
                        {
                            var constraintTrueName = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Key.Equals(constraintTrue)).Value;
                            if (constraintTrueName == null)
                            {
                                continue;
                            }

                            var deviceOptions = AvailableOptions.FirstOrDefault(item => item.OptionName == constraintTrueName);
                            // A mapped name with no row ends the whole method, so the remaining
                            // constraints and rows are not applied.
                            if (deviceOptions == null)
                            {
                                return;
                            }
                            // A row that is itself only constrained does not push its requirements
                            // onward. In a chain where A requires B and B requires C, checking A
                            // marks B but does not mark C.
                            if (!doptions.IsConstrained)
                            {
                                if (deviceOptions.IsOptional)
                                {
                                    if (deviceOptions.IsEnabled)
                                    {
                                        if (doptions.IsSelected && (!doptions.IsConstrained))
                                        {
                                            // Marking the target constrained makes the call below
                                            // a removal, because InstallUninstallDevice treats a
                                            // constrained install as an uninstall. Required-only
                                            // rows therefore show as checked but stay out of the
                                            // stored string.
                                            deviceOptions.IsSelected = true;
                                            deviceOptions.IsConstrained = true;
                                            // A required paper feeder at level 2, 3 or 4 also
                                            // opens or closes its next feeder level before it is
                                            // stored.
                                            if (deviceOptions.OptionName.Equals(Resources.PaperFeeder2) || deviceOptions.OptionName.Equals(Resources.PaperFeeder3)
                                                || deviceOptions.OptionName.Equals(Resources.PaperFeeder4))
                                            {
                                                HandlePaperFeederDisabling(deviceOptions);
                                            }
                                            InstallUninstallDevice(deviceOptions.OptionName, deviceOptions.IsSelected, deviceOptions.IsConstrained);
                                        }
                                        else
                                        {
                                            // Only a target that was auto-checked is cleared here;
                                            // a target the user checked directly is left alone.
                                            if (deviceOptions.IsConstrained)
                                            {
                                                deviceOptions.IsSelected = false;
                                                deviceOptions.IsConstrained = false;
                                                InstallUninstallDevice(deviceOptions.OptionName, deviceOptions.IsSelected, deviceOptions.IsConstrained);
                                            }

                                        }
                                    }
                                }
                            }
                        }

                    }
                    // The inverted false list is applied whether or not the row has any true
                    // constraints.
                    if (doptions.ConstraintsFalseUpdated != null && doptions.ConstraintsFalseUpdated.Count >= 1)
                    {
                        DisableConstraint(doptions.ConstraintsFalseUpdated, doptions);
                    }

                    //Paper Feeder 2/3/4 disabling
                    HandlePaperFeederDisabling(doptions);
                    if (!string.IsNullOrWhiteSpace(deviceOptionName))
                    {
                        return;
                    }
                }
            }
        }

        private void HandlePaperFeederDisabling(DeviceOptions dOptions)
        {
            // Keeps the paper feeder and multipurpose feeder chains ordered by level. For a
            // level-n feeder of either family, the same level of the other family must be missing
            // or unchecked. Then, if the given row is selected and unconstrained, level n+1 of
            // both families is enabled and higher levels are disabled but keep their check.
            // Otherwise every level above n is disabled, unchecked and unstored. A level-5 row, or
            // any other row, changes nothing.
            var paperFeeder2 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.PaperFeeder2));
            var paperFeeder3 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.PaperFeeder3));
            var paperFeeder4 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.PaperFeeder4));
            var paperFeeder5 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.PaperFeeder5));

            var mpFeeder2 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.MultipurposeFeeder2));
            var mpFeeder3 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.MultipurposeFeeder3));
            var mpFeeder4 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.MultipurposeFeeder4));
            var mpFeeder5 = AvailableOptions.FirstOrDefault(x => x.OptionName.Equals(Resources.MultipurposeFeeder5));

            // If the other family's level-2 feeder is checked, this branch is skipped, so that
            // feeder keeps the chain open. For example, unchecking PaperFeeder2 while
            // MultipurposeFeeder2 is unchecked clears levels 3 to 5 of both families.
            if (((dOptions.OptionName.Equals(Resources.PaperFeeder2)) && ((mpFeeder2 == null) || (mpFeeder2 != null && (!mpFeeder2.IsSelected))))
                || ((dOptions.OptionName.Equals(Resources.MultipurposeFeeder2)) && ((paperFeeder2 == null) || (paperFeeder2 != null && (!paperFeeder2.IsSelected)))))
            {
                if (dOptions.IsSelected && (!dOptions.IsConstrained))
                {
                    if (paperFeeder3 != null)
                    {
                        paperFeeder3.IsEnabled = true;
                    }
                    if (paperFeeder4 != null)
                    {
                        paperFeeder4.IsEnabled = false;
                    }
                    if (paperFeeder5 != null)
                    {
                        paperFeeder5.IsEnabled = false;
                    }
                    if (mpFeeder3 != null)
                    {
                        mpFeeder3.IsEnabled = true;
                    }
                    if (mpFeeder4 != null)
                    {
                        mpFeeder4.IsEnabled = false;
                    }
                    if (mpFeeder5 != null)
                    {
                        mpFeeder5.IsEnabled = false;
                    }
                }
                else
                {
                    if (paperFeeder3 != null)
                    {
                        paperFeeder3.IsEnabled = false;
                        paperFeeder3.IsSelected = false;
                        paperFeeder3.IsConstrained = false;
                        InstallUninstallDevice(paperFeeder3.OptionName, paperFeeder3.IsSelected, paperFeeder3.IsConstrained);
                    }
                    if (paperFeeder4 != null)
                    {
                        paperFeeder4.IsEnabled = false;
                        paperFeeder4.IsSelected = false;
                        paperFeeder4.IsConstrained = false;
                        InstallUninstallDevice(paperFeeder4.OptionName, paperFeeder4.IsSelected, paperFeeder4.IsConstrained);
                    }
                    if (paperFeeder5 != null)
                    {
                        paperFeeder5.IsEnabled = false;
                        paperFeeder5.IsSelected = false;
                        paperFeeder5.IsConstrained = false;
                        InstallUninstallDevice(paperFeeder5.OptionName, paperFeeder5.IsSelected, paperFeeder5.IsConstrained);
                    }
                    if (mpFeeder3 != null)
                    {
                        mpFeeder3.IsEnabled = false;
                        mpFeeder3.IsSelected = false;
                        mpFeeder3.IsConstrained = false;
                        InstallUninstallDevice(mpFeeder3.OptionName, mpFeeder3.IsSelected, mpFeeder3.IsConstrained);
                    }
                    if (mpFeeder4 != null)
                    {
                        mpFeeder4.IsEnabled = false;
                        mpFeeder4.IsSelected = false;
                        mpFeeder4.IsConstrained = false;
                        InstallUninstallDevice(mpFeeder4.OptionName, mpFeeder4.IsSelected, mpFeeder4.IsConstrained);
                    }
                    if (mpFeeder5 != null)
                    {
                        mpFeeder5.IsEnabled = false;
                        mpFeeder5.IsSelected = false;
                        mpFeeder5.IsConstrained = false;
                        InstallUninstallDevice(mpFeeder5.OptionName, mpFeeder5.IsSelected, mpFeeder5.IsConstrained);
                    }
                }
            }
            else if (((dOptions.OptionName.Equals(Resources.PaperFeeder3)) && ((mpFeeder3 == null) || (mpFeeder3 != null && (!mpFeeder3.IsSelected))))
                || ((dOptions.OptionName.Equals(Resources.MultipurposeFeeder3)) && ((paperFeeder3 == null) || (paperFeeder3 != null && (!paperFeeder3.IsSelected)))))
            {
                if (dOptions.IsSelected && (!dOptions.IsConstrained))
                {
                    if (paperFeeder4 != null)
                    {
                        paperFeeder4.IsEnabled = true;
                    }
                    if (paperFeeder5 != null)
                    {
                        paperFeeder5.IsEnabled = false;
                    }
                    if (mpFeeder4 != null)
                    {
                        mpFeeder4.IsEnabled = true;
                    }
                    if (mpFeeder5 != null)
                    {
                        mpFeeder5.IsEnabled = false;
                    }
                }
                else
                {
                    if (paperFeeder4 != null)
                    {
                        paperFeeder4.IsEnabled = false;
                        paperFeeder4.IsSelected = false;
                        paperFeeder4.IsConstrained = false;
                        InstallUninstallDevice(paperFeeder4.OptionName, paperFeeder4.IsSelected, paperFeeder4.IsConstrained);
                    }
                    if (paperFeeder5 != null)
                    {
                        paperFeeder5.IsEnabled = false;
                        paperFeeder5.IsSelected = false;
                        paperFeeder5.IsConstrained = false;
                        InstallUninstallDevice(paperFeeder5.OptionName, paperFeeder5.IsSelected, paperFeeder5.IsConstrained);
                    }
                    if (mpFeeder4 != null)
                    {
                        mpFeeder4.IsEnabled = false;
                        mpFeeder4.IsSelected = false;
                        mpFeeder4.IsConstrained = false;
                        InstallUninstallDevice(mpFeeder4.OptionName, mpFeeder4.IsSelected, mpFeeder4.IsConstrained);
                    }
                    if (mpFeeder5 != null)
                    {
                        mpFeeder5.IsEnabled = false;
                        mpFeeder5.IsSelected = false;
                        mpFeeder5.IsConstrained = false;
                        InstallUninstallDevice(mpFeeder5.OptionName, mpFeeder5.IsSelected, mpFeeder5.IsConstrained);
                    }
                }
            }
            else if (((dOptions.OptionName.Equals(Resources.PaperFeeder4)) && ((mpFeeder4 == null) || (mpFeeder4 != null && (!mpFeeder4.IsSelected))))
                || ((dOptions.OptionName.Equals(Resources.MultipurposeFeeder4)) && ((paperFeeder4 == null) || (paperFeeder4 != null && (!paperFeeder4.IsSelected)))))
            {
                // With no level-5 row in either family there is nothing to open or close.
                if (paperFeeder5 == null && mpFeeder5 == null)
                {
                    return;
                }

                if (dOptions.IsSelected && (!dOptions.IsConstrained))
                {
                    if (paperFeeder5 != null)
                    {
                        paperFeeder5.IsEnabled = true;

                    }
                    if (mpFeeder5 != null)
                    {
                        mpFeeder5.IsEnabled = true;
                    }
                }
                else
                {
                    if (paperFeeder5 != null)
                    {
                        paperFeeder5.IsEnabled = false;
                        paperFeeder5.IsSelected = false;
                        paperFeeder5.IsConstrained = false;
                        InstallUninstallDevice(paperFeeder5.OptionName, paperFeeder5.IsSelected, paperFeeder5.IsConstrained);
                    }
                    if (mpFeeder5 != null)
                    {
                        mpFeeder5.IsEnabled = false;
                        mpFeeder5.IsSelected = false;
                        mpFeeder5.IsConstrained = false;
                        InstallUninstallDevice(mpFeeder5.OptionName, mpFeeder5.IsSelected, mpFeeder5.IsConstrained);
                    }
                }
            }
        }

        private void DisableConstraint(List<string> constraintList, DeviceOptions dOptions)
        {
            // The list holds row names built by ArrangeFalseConstraints. Each named row is enabled
            // while dOptions is selected and unconstrained; otherwise it is disabled, unchecked
            // and removed from the stored string.
            if (constraintList == null)
            {
                return;
            }
            foreach (string constraintFalse in constraintList)
            {
                var deviceOptions = AvailableOptions.FirstOrDefault(item => item.OptionName == constraintFalse);

                if (deviceOptions == null)
                {
                    // A name with no row ends the loop, leaving later names in the list untouched.
                    return;
                }

                if (dOptions.IsSelected && (!dOptions.IsConstrained))
                {
                    deviceOptions.IsEnabled = true;
                }
                else
                {
                    deviceOptions.IsSelected = false;
                    deviceOptions.IsConstrained = false;
                    deviceOptions.IsEnabled = false;
                    InstallUninstallDevice(deviceOptions.OptionName, deviceOptions.IsSelected, deviceOptions.IsConstrained);
                }
            }
        }
        public void CallAutoConfig()
        {
            // Starts auto-configuration without waiting for it. Because DoAutoConfigureProcess is
            // async void, callers can follow its progress only through IsBusyAutoConfiguring.
            DoAutoConfigureProcess();
        }

        public async void DoAutoConfigureProcess()
        {
            // Runs the network work on a thread-pool task and reports the outcome afterwards. The
            // task checks that the port answers, requests Utility.OidList over SNMP v1/v2 or v3,
            // and runs AutoConfigure when the reply names a supported model. Offline or SNMP
            // mismatch shows AutoConfigMsg3; IP mismatch or an unsupported model shows
            // AutoConfigMsg1; other results, including success, show nothing. Any SnmpSetting
            // other than 'v1v2' selects the v3 path.
            var SNMPSettings = (string)GetPropertyValue("SnmpSetting");
            var snmpReadCommunityName = (GetPropertyValue("Snmpv1v2ReadCommunityName")).ToString();
            (GetPropertyValue("Snmpv1v2WriteCommunityName")).ToString();
            bool bSupportedOID = true;
            bool bSnmpMismatch = false;
            bool bIpMismatch = false;
            IsBusyAutoConfiguring = true;
            bool bOnline = false;
            // The lambda captures the flags, and they are read only after the await, so their
            // final values decide which message appears.
            await Task.Run(() =>
            {
                try
                {
                    // A PingException counts as offline. An offline device skips all SNMP work and
                    // leads to AutoConfigMsg3.
                    bOnline = KactConnect.CheckDeviceOnline(GlobalSettings.PortName);
                }
                catch (PingException)
                {
                    bOnline = false;
                }

                if (bOnline)
                {
                    if (SNMPSettings.Equals("v1v2"))
                    {
                        SnmpManager.Instance.GetRequest_v2(GlobalSettings.PortName, snmpReadCommunityName, Utility.OidList,
                            (dictionary) => 
                            {
                                // The reply is accepted when the model-name OID does not hold the
                                // not-supported marker and DeviceDiscoveryViewModel accepts the
                                // model name and printer info. Any other reply clears
                                // bSupportedOID. The dictionary indexer requires both OIDs to be
                                // present as keys.
                                if (!dictionary[OID.OID_ModelName.Identifier].Equals(OID.OID_NotSupported.Identifier) &&
                                    DeviceDiscoveryViewModel.Instance.IsSupportedModel(dictionary[OID.OID_ModelName.Identifier],
                                    dictionary[OID.OID_PrinterInfo.Identifier]))
                                {
                                    return;
                                }
                                bSupportedOID = false;
                            });

                        // bSupportedOID starts true, so this check stops the task only when the
                        // callback has cleared it.
                        if (!bSupportedOID)
                        {
                            return;
                        }

                        // Results other than the two mismatches, such as OtherError, set no flag
                        // and so end without a message.
                        var res = AutoConfigure();
                        if (res == Utility.AutoConfigStatus.AutoConfigPrinterOffSnmpMismatch)
                        {
                            bSnmpMismatch = true;
                            return;
                        }

                        if (res == Utility.AutoConfigStatus.AutoConfigIpMismatch)
                        {
                            bIpMismatch = true;
                            return;
                        }
                    }
                    else //v3
                    {
                        var username = (GetPropertyValue("Snmpv3UserName")).ToString();
                        // Blank credentials and settings are normalised to empty strings before
                        // they are used or mapped.
                        if (string.IsNullOrWhiteSpace(username))
                        {
                            username = "";
                        }

                        var password = (GetPropertyValue("Snmpv3Password")).ToString();
                        if (string.IsNullOrWhiteSpace(password))
                        {
                            password = "";
                        }

                        var authentication = (GetPropertyValue("Snmpv3Authentication")).ToString();
                        if (string.IsNullOrWhiteSpace(authentication))
                        {
                            authentication = "";
                        }

                        var privacy = (GetPropertyValue("Snmpv3Privacy")).ToString();
                        if (string.IsNullOrWhiteSpace(privacy))
                        {
                            privacy = "";
                        }

                        AuthenticationDigests authenticationType = AuthenticationDigests.None;
                        // Matching is exact and case-sensitive: only 'md5' and 'sha1' choose a
                        // digest, and anything else means no authentication.
                        switch (authentication)
                        {
                            case "md5":
                                {
                                    authenticationType = AuthenticationDigests.MD5;
                                    break;
                                }
                            case "sha1":
                                {
                                    authenticationType = AuthenticationDigests.SHA1;
                                    break;
                                }
                            default:
                                {
                                    authenticationType = AuthenticationDigests.None; //usm.NoAuthenticationNoPrivacy
                                    break;
                                }
                        }

                        PrivacyProtocols privacyType = PrivacyProtocols.None;
                        // 'aes' maps to AES128; any value other than 'des' or 'aes' means no
                        // privacy.
                        switch (privacy)
                        {
                            case "des":
                                {
                                    privacyType = PrivacyProtocols.DES;
                                    break;
                                }
                            case "aes":
                                {
                                    privacyType = PrivacyProtocols.AES128;
                                    break;
                                }
                            default:
                                {
                                    privacyType = PrivacyProtocols.None;
                                    break;
                                }
                        }
                        SnmpManager.Instance.GetRequestV3_v2(GlobalSettings.PortName, username, password, authenticationType, privacyType, Utility.OidList,
                            (dictionary) => {
                                if (!dictionary[OID.OID_ModelName.Identifier].Equals(OID.OID_NotSupported.Identifier) &&
                                    DeviceDiscoveryViewModel.Instance.IsSupportedModel(dictionary[OID.OID_ModelName.Identifier],
                                    dictionary[OID.OID_PrinterInfo.Identifier]))
                                {
                                    return;
                                }
                                bSupportedOID = false;
                            });

                        if (!bSupportedOID)
                        {
                            return;
                        }

                        var res = AutoConfigure();
                        if (res == Utility.AutoConfigStatus.AutoConfigPrinterOffSnmpMismatch)
                        {
                            bSnmpMismatch = true;
                            return;
                        }

                        if (res == Utility.AutoConfigStatus.AutoConfigIpMismatch)
                        {
                            bIpMismatch = true;
                        }
                    }
                }
            });

            // Offline and SNMP mismatch are tested before IP mismatch and unsupported model. Each
            // failure path clears the busy flag before returning, as the final line does for the
            // remaining outcomes.
            if (bSnmpMismatch || !bOnline)
            {
                MessageBox.Show(Resources.AutoConfigMsg3, Resources.AutoConfig);
                IsBusyAutoConfiguring = false;
                return;
            }

            if (bIpMismatch || !bSupportedOID)
            {
                MessageBox.Show(Resources.AutoConfigMsg1, Resources.AutoConfig);
                IsBusyAutoConfiguring = false;
                return;
            }            
            IsBusyAutoConfiguring = false;
        }

        public Utility.AutoConfigStatus AutoConfigure()
        {
            // Turns the options the device reports into the row selection. In order, it requires
            // existing rows, a matching printer port (KNM mode repoints a mismatched port instead
            // of failing), a successful GetKactOptions, a Status of 0 and a non-blank Options
            // value. Steps before AddInstalledOptions return their failure status without touching
            // rows.
            if (AvailableOptions == null || AvailableOptions.Count == 0)
            {
                return Utility.AutoConfigStatus.AutoConfigPrinterOffSnmpMismatch;
            }

            var snmpWriteCommunityName = (GetPropertyValue("Snmpv1v2WriteCommunityName")).ToString();
            var snmpReadCommunityName = (GetPropertyValue("Snmpv1v2ReadCommunityName")).ToString();
            string printerPortName = KactConnect.GetPrinterPort();
            // In KNM mode a mismatched port is set to the configured one so the queries below
            // reach it.
            if (printerPortName != GlobalSettings.PortName)
            {
                if (!GlobalSettings.IsKNMOn)
                {
                    return Utility.AutoConfigStatus.AutoConfigIpMismatch;
                }
                else
                {
                    //KNM - change the printer port to admin configurd port
                    KactConnect.SetPrinterPort(GlobalSettings.PortName, snmpReadCommunityName);
                }
            }

            if (!KactConnect.GetKactOptions(GlobalSettings.PortName, snmpReadCommunityName, snmpWriteCommunityName))
            {
                return Utility.AutoConfigStatus.OtherError;
            }

            // Status is read through Utility.LoadSpecificValue after GetKactOptions, and any
            // nonzero value is reported as printer off or SNMP mismatch.
            if (Convert.ToInt32(Utility.LoadSpecificValue("Status")) != 0)
            {
                return Utility.AutoConfigStatus.AutoConfigPrinterOffSnmpMismatch;
            }

            LoadPrinterProperties(LoadType.Options);

            var strOptions = Convert.ToString(GetPropertyValue(OptionsProperty));
            if (!string.IsNullOrWhiteSpace(strOptions))
            {
                Options = new List<string>(strOptions.Split(','));
            }
            else
            {
                return Utility.AutoConfigStatus.AutoConfigPrinterOffSnmpMismatch;
            }

            AddInstalledOptions();
            var strDeviceOptions = Convert.ToString(GetPropertyValue(DeviceOptionsProperty));
            // A blank stored string, as the no-options path stores, empties DeviceOptions, and the
            // count check below sees no options.
            if (!string.IsNullOrWhiteSpace(strDeviceOptions))
            {
                DeviceOptions = new List<string>(strDeviceOptions.Split(','));
            }
            else
            {
                DeviceOptions = new List<string>();
            }

            if (DeviceOptions == null || DeviceOptions.Count == 0)
            {
                return Utility.AutoConfigStatus.AutoConfigPrinterOffSnmpMismatch;
            }

            foreach (DeviceOptions doptions in AvailableOptions)
            {
                // Each row name is translated back to its stored key for the membership test.
                var strDeviceOption = DeviceOptionsData.DeviceOptionValuesMap.FirstOrDefault(x => x.Value.Equals(doptions.OptionName)).Key;
                if (DeviceOptions.Contains(strDeviceOption))
                {
                    doptions.IsSelected = true;
                    // Listed rows become checked and unconstrained, so the constraint passes below
                    // treat them as real selections.
                    doptions.IsConstrained = false;
                }
                else
                {
                    // Unlisted optional rows are unchecked, while fixed rows keep the installed
                    // state they got from the GPD data.
                    if (doptions.IsOptional)
                    {
                        doptions.IsSelected = false;
                    }
                }
            }
            // Passing null reruns the passes over every optional row, so the requirements of the
            // newly checked rows are applied.
            SetConstraints(null);

            // When KNM is on and the server port is chosen, the printer port is set to
            // KNMServerPortName before success is reported.
            if (GlobalSettings.IsKNMOn && GlobalSettings.IsKNMServerPort)
            {
                //KNM - Set port back to server port as user has selected.
                KactConnect.SetPrinterPort(GlobalSettings.KNMServerPortName, snmpReadCommunityName);
            }

            return Utility.AutoConfigStatus.AutoConfigSuccess;
        }

        private void HandleNoOptionsInstalled()
        {
            // Unchecks every optional row, clears the punch, reruns the constraint passes and then
            // stores a single space. The space is written last, so it replaces anything the passes
            // stored, and later readers treat it as blank.
            if (AvailableOptions == null || AvailableOptions.Count == 0)
            {
                return;
            }

            foreach (DeviceOptions doptions in AvailableOptions)
            {
                if (doptions.IsOptional)
                {
                    doptions.IsSelected = false;
                    doptions.IsConstrained = false;
                }
            }

            PunchCount = DeviceOptionsData.PunchOptions.PunchNone;
            SetConstraints(null);
            SetPropertyValue(DeviceOptionsProperty, " ");
        }

        private void AddInstalledOptions()
        {
            // Builds the stored DeviceOptions string from the device's report: translated option
            // codes, the punch unit and the external storage entries. It then refreshes HDD and
            // RAM disk sizes and stores the string, or falls back to HandleNoOptionsInstalled when
            // nothing was found.
            string strDeviceOptions = "";

            // Option codes are translated only when the list is non-empty and has no 'None'.
            // Otherwise the string starts empty and the punch values are left as they were.
            if (Options != null && Options.Count != 0 && !Options.Contains("None"))
            {
                strDeviceOptions = DeviceOptionMap.GetDeviceOptions(string.Join(",", Options.ToArray()));

                // The stored punch count maps 2, 3 and 4 to their units and anything else to
                // PunchNone. For example, 3 sets Punch23Unit and appends that name to the string.
                switch ((int)GetPropertyValue(PunchCountProperty))
                {
                    case 0:
                        PunchCount = DeviceOptionsData.PunchOptions.PunchNone;
                        break;
                    case 2:
                        PunchCount = DeviceOptionsData.PunchOptions.Punch2Unit;
                        strDeviceOptions = Utility.ConcatString(strDeviceOptions, nameof(DeviceOptionsData.PunchOptions.Punch2Unit));
                        break;
                    case 3:
                        PunchCount = DeviceOptionsData.PunchOptions.Punch23Unit;
                        strDeviceOptions = Utility.ConcatString(strDeviceOptions, nameof(DeviceOptionsData.PunchOptions.Punch23Unit));
                        break;
                    case 4:
                        PunchCount = DeviceOptionsData.PunchOptions.Punch24Unit;
                        strDeviceOptions = Utility.ConcatString(strDeviceOptions, nameof(DeviceOptionsData.PunchOptions.Punch24Unit));
                        break;
                    default:
                        PunchCount = DeviceOptionsData.PunchOptions.PunchNone;
                        break;
                }
                SelectedPunch = PunchCount;
            }

            // ExternalStorage is split on commas, and each recognised entry appends its option
            // name while unknown entries are ignored. Convert.ToString turns a null value into an
            // empty string, which matches nothing. For example, 'HDD,RAMDisk' appends HardDisk and
            // RAMDisk and enables the RAM control.
            var extStorageValues = Convert.ToString(GetPropertyValue("ExternalStorage")).Split(',');
            IsRamEnabled = false;
            foreach (var value in extStorageValues)
            {
                switch (value)
                {
                    case "HDD":
                        {
                            strDeviceOptions = Utility.ConcatString(strDeviceOptions, "HardDisk");
                            break;
                        }

                    case "SDCard":
                        {
                            strDeviceOptions = Utility.ConcatString(strDeviceOptions, "PrinterSDCard");
                            break;
                        }

                    case "SSD":
                        {
                            strDeviceOptions = Utility.ConcatString(strDeviceOptions, "PrinterSSD");
                            break;
                        }
                    case "RAMDisk":
                        {
                            IsRamEnabled = true;
                            strDeviceOptions = Utility.ConcatString(strDeviceOptions, "RAMDisk");
                            break;
                        }
                }
            }

            // The size comes from the stored MemorySize value, not HDDSize. If MemoryList is null
            // the stored value is taken as is; otherwise a value missing from the list falls back
            // to its first entry.
            var hddsize =(int)GetPropertyValue(MemorySizeProperty);
            if (MemoryList!=null && !MemoryList.Contains(hddsize))
            {
                HDDSize = MemoryList[0];
            }
            else
            {
                HDDSize = hddsize;
            }

            RDiskSize = (int)GetPropertyValue(RDiskSizeProperty);            
            // The same default-size check as in InitializeFromQpBag, but here it raises RDiskSize
            // rather than RAMSize.
            var defaultRamSize = GlobalSettings.RAMDefaultSize;
            if (defaultRamSize > RamMaxValue)
            {
                RDiskSize = defaultRamSize;
                RamMaxValue = RDiskSize;
            }

            // If neither options nor storage were found, the string is still empty, and the
            // no-options path stores a blank value instead.
            if (!string.IsNullOrWhiteSpace(strDeviceOptions))
            {
                SetPropertyValue(DeviceOptionsProperty, strDeviceOptions);
            }
            else
            {
                HandleNoOptionsInstalled();
            }
        }


        private void SetConstraints(string deviceOptionName)
        {
            // Runs the constraint passes in a fixed order. Cassette combinations go first, so rows
            // they disable are already disabled when the detailed rules check IsEnabled. The
            // detailed rules follow, for one row or, with null, for all rows. Then come follow-up
            // passes for specific toggles, and finally the side feeder, folding, Z-fold and
            // inserter checks, which read the selection the earlier passes left.
            SetInvalidCombinationConstraints();
            SetDetailedConstraints(deviceOptionName);

            // For the HandlingTHunit only
            if ((GlobalSettings.VendorID == 2) && (GlobalSettings.ExtGroupID == 28)) //209i
            {
                // On this vendor and group, toggling JobSeparator also reapplies the rules of the
                // SheetFinisher1000 and SheetFinisher3000 rows, but only when both rows exist.
                if ((deviceOptionName != null) && (deviceOptionName.Equals(Resources.JobSeparator))
                && (IsOptionAvailable(Resources.SheetFinisher1000) && (IsOptionAvailable(Resources.SheetFinisher3000))))
                {
                    SetDetailedConstraints(Resources.SheetFinisher1000);
                    SetDetailedConstraints(Resources.SheetFinisher3000);
                }
            }

            // For Mailbox option
            if ((deviceOptionName != null) && (deviceOptionName.Equals(Resources.SheetFinisher4000))
                && (IsOptionAvailable(Resources.MailboxMainUnit) && (IsOptionAvailable(Resources.MailboxFinisher))))
            {
                // Toggling SheetFinisher4000 reapplies the rules of both mailbox rows, provided
                // both exist.
                SetDetailedConstraints(Resources.MailboxMainUnit);
                SetDetailedConstraints(Resources.MailboxFinisher);
            }


            // These four checks run on every call, whatever option was toggled.
            DisableEnableSideFeeder();
            DisableEnableFoldingUnit();
            DisableEnableZFoldUnit();
            DisableEnableInserter();
        }

        #endregion

        private bool IsOptionAvailable(string optionName)
        {
            // True when any row has exactly this name. AvailableOptions must not be null when this
            // is called.
            if (AvailableOptions.FirstOrDefault(x => x.OptionName == optionName) != null)
            {
                return true;

            }
            return false;
        }
    }
}
