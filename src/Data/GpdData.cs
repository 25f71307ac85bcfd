namespace Jalrovik.Driver.DeviceSettingsApp.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a media size option written into a GPD file
    /// </summary>
    [DataContract()]
    class GpdPaperSizeOption
    {
        /// <summary>
        /// Initializes a new instance of the GpdPaperSizeOption class 
        /// </summary>
        /// <param name="media">A string value indicating the name of the media size</param>
        /// <param name="width">An integer value indicating the media width dimension of the media size</param>
        /// <param name="height">An integer value indicating the media height dimension of the media size</param>
        public GpdPaperSizeOption(string media, int width, int height)
        {
            // Width and height carry no unit here; the values are stored exactly as passed.
            Media = media;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets the name of the media size
        /// </summary>
        [DataMember]
        public string Media { get; private set; }

        /// <summary>
        /// Gets the media width dimension of the media size
        /// </summary>
        [DataMember]
        public int Width { get; private set; }

        /// <summary>
        /// Gets media height dimension of the media size
        /// </summary>
        [DataMember]
        public int Height { get; private set; }
    }

    /// <summary>
    /// SET indicates a group of properties which are mutually exclusive within a same UI constraint
    /// </summary>
    [DataContract()]
    class GpdFeatureSet
    {
        /// <summary>
        /// Initializes a new instance of a FeatureSet class
        /// </summary>
        /// <param name="feature">A string value indicating the Feature property</param>
        /// <param name="options">A list of Option arguments and values</param>
        public GpdFeatureSet(string feature, List<string> options)
        {
            // The options list is stored by reference, so later changes by the caller show up in
            // this set.
            Feature = feature;
            Options = options;
        }

        /// <summary>
        /// Gets the Feature property
        /// </summary>
        [DataMember]
        public string Feature { get; private set; }

        /// <summary>
        /// Gets the values of each Set of the Feature property
        /// </summary>
        [DataMember]
        public List<string> Options { get; private set; }
    }

    /// <summary>
    /// Represents a byte value or a hardware dependency with which the driver can distinguish the recognition of the DeviceData. 
    /// An XML schema is not defined at this time yet due to fact that the historical implementation 
    /// used binary format which directly assigns 8 bits byte value into DeviceData.
    /// It is used through TargetPrinters defined in AutoConfigurationMappings.
    /// In the resulting GPD file, this value is represented as one or more “DeviceConstraintCombination” lines each of which includes 2 or more 
    /// GpdPrinterProperty as a sublist of and each GpdPrinterProperty sublist represents “Constraint=======.Feature:***==stringIDName” line.
    /// </summary>
    [DataContract()]
    public class GpdConstraintCombination
    {
        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="property">The property name</param>
        /// <param name="option">Option name</param>
        /// <param name="constraintCombination">List of constraint options</param>
        public GpdConstraintCombination(string property, string option, List<GpdPrinterProperty> constraintCombination)
        {
            // The property argument is stored as Feature, so this one type uses both the property
            // and feature names for the same value.
            Feature = property;
            Option = option;
            ConstraintCombination = constraintCombination;
        }

        /// <summary>
        /// Gets or sets the Feature option
        /// </summary>
        [DataMember]
        public string Feature { get; private set; }

        /// <summary>
        /// Gets the specific set of an option
        /// </summary>
        [DataMember]
        public string Option { get; private set; }

        /// <summary>
        /// Gets or sets the list of constraints in each argument of the option
        /// </summary>
        [DataMember]
        public List<GpdPrinterProperty> ConstraintCombination { get; set; }
    }

    /// <summary>
    /// An original data type used to hold a printer property and its value and is not associated to the GPD files directly. 
    /// The printer property value usually  depends on characteristics of the target printer (e.g., HDD or SD Card)
    /// </summary>
    [DataContract()]
    public class GpdPrinterProperty
    {
        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="property">The property name</param>
        /// <param name="option">The option name</param>
        public GpdPrinterProperty(string property, string option)
        {
            // Property and Option form one Feature:Option pair, which is one line inside a
            // constraint combination.
            Property = property;
            Option = option;
        }

        /// <summary>
        /// Gets the name of the property
        /// </summary>
        [DataMember]
        public string Property { get; private set; }

        /// <summary>
        /// Gets a string value of the specified option
        /// </summary>
        [DataMember]
        public string Option { get; private set; }
    }

    /// <summary>
    /// All required data needed to be written into a GPD file (An XML data type is not explicitly defined, 
    /// and is directly output by an XmlSerializer tool)
    /// </summary>
    [DataContract()]
    public class GpdData
    {
        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        public GpdData()
        {
            // Initialize Global Fields
            PaperSizes = new List<GpdPaperSizeOption>();
            // Every list starts empty, never null, so callers can add entries without checking for
            // null first.
            PrinterProperties = new List<GpdPrinterPropertySet>();
            Features = new List<GpdFeatureSet>();
            DeviceConstraintCombinations = new List<GpdConstraintCombination>();
        }

        /// <summary>
        /// Gets or sets an integer value indicating the minimum width of all device media sizes
        /// </summary>
        [DataMember]
        public int MinimumWidth { get; set; }

        /// <summary>
        /// Gets or sets an integer value indicating the minimum height of all device media sizes
        /// </summary>
        [DataMember]
        public int MinimumHeight { get; set; }

        /// <summary>
        /// Gets or sets an integer value indicating the maximum width of all device media sizes
        /// </summary>
        [DataMember]
        public int MaximumWidth { get; set; }

        /// <summary>
        /// Gets or sets an integer value indicating the maximum height of all device media sizes
        /// </summary>
        [DataMember]
        public int MaximumHeight { get; set; }

        /// <summary>
        /// Gets or sets all printer paper sizes
        /// </summary>
        [DataMember]
        private List<GpdPaperSizeOption> PaperSizes { get; set; }

        /// <summary>
        /// Gets or sets the printer properties needed for installed and optional device options
        /// </summary>
        [DataMember]
        public List<GpdPrinterPropertySet> PrinterProperties { get; set; }

        /// <summary>
        /// Gets all printer features with a corresponding list of options
        /// </summary>
        [DataMember]
        private List<GpdFeatureSet> Features { get; set; }

        /// <summary>
        /// Gets or sets all printer constraints required
        /// </summary>
        [DataMember]
        public List<GpdConstraintCombination> DeviceConstraintCombinations { get; set; }

        
    }

    /// <summary>
    /// Represents a printer property, a hold a printer property or a string resource. 
    /// If the property is “HardDisk” or “RAMDisk”, the string resource is prepared in a language-specific and printer name-specific ResourceData;  
    /// otherwise, the string resource is defined at the root level GpdData. 
    /// This differentiation and substitution are peformed by a caller code.
    /// </summary>
    [DataContract()]
    public class GpdPrinterPropertySet
    {
        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        /// <param name="property">The property name</param>
        /// <param name="options">All of the options for that property</param>
        /// <param name="constraints">Any constraints that apply to that property</param>
        public GpdPrinterPropertySet(string property, List<string> options, List<string> constraints)
        {
            // Options and constraints are stored as passed, so either one may be null if the
            // caller passes null.
            Property = property;
            Options = options;
            Constraints = constraints;
        }

        /// <summary>
        /// Gets the name of the property
        /// </summary>
        [DataMember]
        public string Property { get; private set; }

        /// <summary>
        /// Gets all of the options for the property
        /// </summary>
        [DataMember]
        public List<string> Options { get; private set; }

        /// <summary>
        /// Gets all constraints that apply to that property
        /// </summary>
        [DataMember]
        public List<string> Constraints { get; private set; }
    }

    /// <summary>
    /// A class used to bind all device options to the proper preference option names, or string names
    /// </summary>
    public static class DeviceOptionsData
    {
        /// <summary>
        /// A list of device options mapped to a collection of standardized constants, or string descriptions
        /// </summary>
        public static Dictionary<string, string> DeviceOptionValuesMap = new Dictionary<string, string>
        {
            {"BulkFeeder", DeviceSettingsApp.Properties.Resources.BulkFeeder},
            {"EnvelopeFeeder", DeviceSettingsApp.Properties.Resources.EnvelopeFeeder},
            {"HardDisk", DeviceSettingsApp.Properties.Resources.HardDisk},
            {"RAMDisk", DeviceSettingsApp.Properties.Resources.RAMDisk},
            {"Cassette1", DeviceSettingsApp.Properties.Resources.PaperFeeder1},
            {"Cassette2", DeviceSettingsApp.Properties.Resources.PaperFeeder2},
            {"Cassette3", DeviceSettingsApp.Properties.Resources.PaperFeeder3},
            {"Cassette4", DeviceSettingsApp.Properties.Resources.PaperFeeder4},
            {"Cassette12", DeviceSettingsApp.Properties.Resources.PaperFeeder12},
            {"Cassette34", DeviceSettingsApp.Properties.Resources.PaperFeeder34},
            {"Cassette5", DeviceSettingsApp.Properties.Resources.PaperFeeder5},
            {"1000SheetFinisher", DeviceSettingsApp.Properties.Resources.SheetFinisher1000},
            {"3000SheetFinisher", DeviceSettingsApp.Properties.Resources.SheetFinisher3000},
            {"500SheetFinisher", DeviceSettingsApp.Properties.Resources.SheetFinisher500},
            {"Mailbox", DeviceSettingsApp.Properties.Resources.Mailbox},
            {"LargeCapacityFeeder", DeviceSettingsApp.Properties.Resources.LargeCapacityFeeder},
            {"InternalFinisher", DeviceSettingsApp.Properties.Resources.InternalFinisher},
            {"JobSeparator", DeviceSettingsApp.Properties.Resources.JobSeparator},
            {"FoldingUnit", DeviceSettingsApp.Properties.Resources.FoldingUnit},
            {"InnerFinisher", DeviceSettingsApp.Properties.Resources.InnerFinisher},
            {"MultipurposeFeeder2", DeviceSettingsApp.Properties.Resources.MultipurposeFeeder2},
            {"MultipurposeFeeder3", DeviceSettingsApp.Properties.Resources.MultipurposeFeeder3},
            {"MultipurposeFeeder4", DeviceSettingsApp.Properties.Resources.MultipurposeFeeder4},
            {"MultipurposeFeeder5", DeviceSettingsApp.Properties.Resources.MultipurposeFeeder5},
            {"SideFeeder567", DeviceSettingsApp.Properties.Resources.SideFeeder567},
            {"LargeCapacityFeeder34", DeviceSettingsApp.Properties.Resources.LargeCapacityFeeder34},
            {"LargeCapacitySideFeeder567", DeviceSettingsApp.Properties.Resources.LargeCapacityFeeder567},
            {"RightJobSeparator", DeviceSettingsApp.Properties.Resources.RightJobSeparator},
            {"InnerJobSeparator", DeviceSettingsApp.Properties.Resources.InnerJobSeparator},
            {"4000SheetFinisher", DeviceSettingsApp.Properties.Resources.SheetFinisher4000},
            {"4000SheetFinisherDF7130", DeviceSettingsApp.Properties.Resources.SheetFinisher4000DF7130},
            {"4000SheetFinisherDF7150", DeviceSettingsApp.Properties.Resources.SheetFinisher4000DF7150},
            {"SideFeeder5", DeviceSettingsApp.Properties.Resources.SideFeeder5},
            {"PrinterSSD", DeviceSettingsApp.Properties.Resources.PrinterSSD},
            {"PrinterSDCard", DeviceSettingsApp.Properties.Resources.PrinterSDCard},
            {"MailboxMainUnit", DeviceSettingsApp.Properties.Resources.MailboxMainUnit},
            {"InnerShiftTray", DeviceSettingsApp.Properties.Resources.InnerShiftTray},
            {"ZFoldUnit", DeviceSettingsApp.Properties.Resources.ZFoldUnit},
            {"Inserter", DeviceSettingsApp.Properties.Resources.Inserter},
            {"MailboxFinisher", DeviceSettingsApp.Properties.Resources.MailboxFinisher }
        };

        /// <summary>
        /// Represents all options relating to external memory
        /// </summary>
        public enum ExternalMemoryOptions
        {
            /// <summary>
            /// The Description text must match a key of DeviceOptionValuesMap; that is how each
            /// member finds its display string.
            /// </summary>
            [System.ComponentModel.Description("HardDisk")]
            HDD,

            [System.ComponentModel.Description("PrinterSDCard")]
            SDCard,

            [System.ComponentModel.Description("PrinterSSD")]
            SSD,

            [System.ComponentModel.Description("RAMDisk")]
            RAMDisk
        }

        /// <summary>
        /// PunchNone takes the value 0 and an empty Description, so it maps to no entry in the
        /// option map. The other values are explicit, so they never shift if members are added or
        /// reordered.
        /// </summary>
        public enum PunchOptions
        {
            [System.ComponentModel.Description("")]
            PunchNone,
            [System.ComponentModel.Description("Punch2Unit")]
            Punch2Unit = 2,
            [System.ComponentModel.Description("Punch23Unit")]
            Punch23Unit = 3,
            [System.ComponentModel.Description("Punch24Unit")]
            Punch24Unit = 4
        }
    }
}
