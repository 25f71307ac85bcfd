/*
 * Static lookup tables that match accessory model names to option keys. Each private property
 * builds and returns a new List<string> on every read, so no caller can change the list another
 * caller gets. PropertiesMap is built once, at type initialization, by reading these getters and
 * keeping the lists it receives, so its entries are shared by everyone who reads the dictionary.
 * Its keys are the same strings as the keys of DeviceOptionsData.DeviceOptionValuesMap, except the
 * three punch keys, which match the Description strings of DeviceOptionsData.PunchOptions. Because
 * the tables are properties rather than fields, their declaration order cannot break the
 * PropertiesMap initializer.
 */
namespace Jalrovik.Driver.DeviceSettingsApp.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a congregation of methods which return the various values of lists of supported standard values for certain options
    /// </summary>
    public static class InstallableOptionMapData
    {
        #region StandardMethods

        /// <summary>
        /// 3 optional rows found in 500-sheet cassette of PF-740 and especially PF-780 model
        /// </summary>
        private static List<string> _IndexedThree500Cassette
        {
            // PropertiesMap reads this list twice, once for SideFeeder567 and once for
            // LargeCapacitySideFeeder567, so the two keys hold separate lists with equal contents.
            // Both names here also appear elsewhere: PF-780 in _500Cassette and PF-740 in
            // _Dual1500Cassette. A single model name can therefore sit in several of these tables.
            get { return new List<string> { "PF-780", "PF-740" }; }
        }

        /// <summary>
        /// List of standard one 500 Quantity paper source tray options
        /// </summary>
        private static List<string> _500Cassette
        {
            // A fresh list is returned on every read, so editing these literals changes only later
            // reads; PropertiesMap, already built, keeps whatever lists it took at type
            // initialization.
            get { return new List<string> { "PF-470", "PF-780", "PF-320", "PF-480", "PF-500", "PF-520","PF-4100", "PF-5100", "PF-5120","PF-7130"}; }
        }

        /// <summary>
        /// List of standard dual 500 Quantity paper source tray options
        /// </summary>
        private static List<string> _Dual500Cassette
        {
            // Backs the Cassette34 key in PropertiesMap. PF-730, PF-791 and PF-5130 are also
            // listed in _IndexedTwoCassettePaperFeeder, so those names match both tables.
            get { return new List<string> { "PF-710","PF-70", "PF-700","PF-670","PF-720","PF-720(B)","PF-680", "PF-471","PF-730", "PF-791", "PF-5130", "PF-7100", "PF-7140" }; }
        }

        /// <summary>
        /// List of standard dual 1500 Quantity paper source tray options
        /// </summary>
        private static List<string> _Dual1500Cassette
        {
            // Backs the LargeCapacityFeeder34 key. PF-740 and PF-810 are the same two names that
            // _IndexedTwoLargeCapacityCassettePaperFeeder returns.
            get { return new List<string> {"PF-740", "PF-810", "PF-7110", "PF-7150" }; }
        }

        /// <summary>
        /// List of standard one 250 Quantity paper source tray options
        /// </summary>
        private static List<string> _250Cassette
        {
            get { return new List<string> { "PF-1100","PF-5110" }; }
        }

        /// <summary>
        /// List of standard one 2000 Quantity paper source tray option
        /// </summary>
        private static List<string> _2000Cassette
        {
            // PF-5140 is also listed in _LargeCapacityCassette, so that name matches both tables.
            get { return new List<string> { "PF-5140" }; }
        }

        /// <summary>
        /// List of standard Multipurpose paper source tray options
        /// </summary>
        private static List<string> _MultiPurposeCassette
        {
            get { return new List<string> { "PF-510", "PF-530" }; }
        }

        /// <summary>
        /// List of standard 2000 Quantity paper source tray options
        /// </summary>
        private static List<string> _LargeCapacityCassette
        {
            // Backs the LargeCapacityFeeder key. It mixes model numbers with the descriptive entry
            // "Large Capacity Tray", and every entry is compared as a whole string.
            get { return new List<string> { "PF-750", "PF-75", "PF-760", "PF-760(B)", "Large Capacity Tray","PF-5140" }; }
        }

        /// <summary>
        /// List of standard Side feeder tray options
        /// </summary>
        private static List<string> _SideFeeder
        {
            // Backs the SideFeeder5 key in PropertiesMap.
            get { return new List<string> { "PF-650","PF-770", "PF-7120" }; }
        }

        /// <summary>
        /// List of standard inserter tray options
        /// </summary>
        private static List<string> _Inserter
        {
            // Backs the Inserter key in PropertiesMap.
            get { return new List<string> { "IS-7100" }; }
        }

        /// <summary>
        /// List of standard Large Capacity Side Feeder tray options
        /// </summary>
        private static List<string> _LargePaperSideFeeder
        {
            get { return new List<string> { "PF-660" }; }
        }

        /// <summary>
        /// List of standard MP (Manual Feed) Tray Name options
        /// </summary>
        private static List<string> _MPTray
        {
            // Holds the "Envelope Feeder" entry of _EnvelopeFeeder and the "Bulk Feeder" entry of
            // _BulkFeeder, but not PF-3100. Adding a model to either of those lists does not add
            // it here.
            get { return new List<string> { "Envelope Feeder", "Bulk Feeder" }; }
        }

        /// <summary>
        /// List of standard Envelope Feeder tray options
        /// </summary>
        private static List<string> _EnvelopeFeeder
        {
            // Backs the EnvelopeFeeder key in PropertiesMap.
            get { return new List<string> { "Envelope Feeder" }; }
        }

        /// <summary>
        /// List of standard Bulk Feeder tray options
        /// </summary>
        private static List<string> _BulkFeeder
        {
            // Backs the BulkFeeder key. It holds both the generic "Bulk Feeder" name and a model
            // number, so either string matches this key.
            get { return new List<string> { "Bulk Feeder", "PF-3100" }; }
        }

        /// <summary>
        /// List of standard Cassette 2 tray options
        /// </summary>
        private static List<string> _CassetteTwo
        {
            get { return new List<string> { "Cassette 2"}; }
        }

        /// <summary>
        /// List of standard Cassette 3 tray options
        /// </summary>
        private static List<string> _CassetteThree
        {
            get { return new List<string> { "Cassette 3" }; }
        }

        /// <summary>
        /// List of standard Cassette 4 tray options
        /// </summary>
        private static List<string> _CassetteFour
        {
            get { return new List<string> { "Cassette 4" }; }
        }

        /// <summary>
        /// List of standard Cassette 5 tray options
        /// </summary>
        private static List<string> _CassetteFive
        {
            get { return new List<string> { "Cassette 5" }; }
        }

        /// <summary>
        /// List of standard Cassette 6 tray options
        /// </summary>
        private static List<string> _CassetteSix
        {
            get { return new List<string> { "Cassette 6" }; }
        }

        /// <summary>
        /// List of standard Cassette 7 tray options
        /// </summary>
        private static List<string> _CassetteSeven
        {
            get { return new List<string> { "Cassette 7" }; }
        }

        private static List<string> _IndexedPaperFeeder
        {
            // PropertiesMap reads this list four times, for Cassette2 through Cassette5, so each
            // key gets its own instance with identical contents, and changing one at run time
            // leaves the other three unchanged. The last four entries are the same strings that
            // _CassetteTwo through _CassetteFive return.
            get { return new List<string> { "PF-17", "PF-60", "PF-5", "PF-9", "PF-16", "PF-20", "PF-20M", "PF-21", "PF-21M", "PF-25", "PF-26", "PF-640", "PF-80", "PF-81", "PF-400", "PF-410", "PF-420", "PF-640", "PF-120", "PF-100", "PF-500", "PF-520", "PF-470", "PF-471", "PF-330", "PF-310", "PF-430", "PF-320", "PF-4100","PF-5100", "PF-5120","PF-3110", "PF-7130", "PF-1100", "PF-5110", "Cassette 2", "Cassette 3", "Cassette 4", "Cassette 5" }; }
        }

        private static List<string> _IndexedMultiPurposePaperFeeder
        {
            // Has the same contents as _MultiPurposeCassette, which is the list that PropertiesMap
            // stores under MultipurposeFeeder2 through MultipurposeFeeder5.
            get { return new List<string> { "PF-510", "PF-530" }; }
        }

        private static List<string> _IndexedTwoCassettePaperFeeder
        {
            // Overlaps _Dual500Cassette on PF-730, PF-791 and PF-5130.
            get { return new List<string> { "PF-30A", "PF-730", "PF-790", "PF-791", "PF-5130" }; }
        }

        private static List<string> _IndexedTwoLargeCapacityCassettePaperFeeder
        {
            get { return new List<string> { "PF-740", "PF-810" }; }
        }

        private static List<string> _IndexedThreeCassetteSideFeeder
        {
            // PF-730 is also in _IndexedTwoCassettePaperFeeder and _Dual500Cassette.
            get { return new List<string> { "PF-730" }; }
        }

        private static List<string> _IndexedThreeCassetteLargeCapacitySideFeeder
        {
            // PF-740 is also in _IndexedThree500Cassette, _Dual1500Cassette and
            // _IndexedTwoLargeCapacityCassettePaperFeeder.
            get { return new List<string> { "PF-740" }; }
        }

        private static List<string> _4000Finisher
        {
            // Backs the 4000SheetFinisher key. Its last entry is a descriptive name rather than a
            // model number.
            get { return new List<string> { "DF-790", "DF-790(B)", "DF-7110", "DF-790(C)", "DF-7140", "Document Finisher with Punch Unit" }; }
        }

        private static List<string> _4000Finisher100Staple
        {
            // PropertiesMap reads this list twice, for 4000SheetFinisherDF7130 and
            // 4000SheetFinisherDF7150. A model added here appears under both keys, each in its own
            // list instance.
            get { return new List<string> { "DF-7130" , "DF-7150" , "Document Finisher(Extended Staple) with Punch Unit"}; }
        }

        private static List<string> _3000Finisher
        {
            // Backs the 3000SheetFinisher key in PropertiesMap.
            get { return new List<string> { "DF-71U", "DF-71E", "DF-71J", "DF-710", "DF-35", "DF-760", "DF-760(B)", "DF-791", "DF-5120" }; }
        }

        private static List<string> _1000Finisher
        {
            // Backs the 1000SheetFinisher key in PropertiesMap.
            get { return new List<string> { "DF-73", "DF-730", "DF-780", "DF-780(B)", "DF-770", "DF-770(B)", "DF-770(C)", "DF-5110", "DF-770(D)", "DF-7120" }; }
        }

        private static List<string> _500Finisher
        {
            // Backs the 500SheetFinisher key in PropertiesMap.
            get { return new List<string> { "DF-470" }; }
        }

        private static List<string> _BookletStitcher
        {
            get { return new List<string> { "DF-75" }; }
        }

        private static List<string> _InnerFinisher
        {
            // Stored under both InternalFinisher and InnerFinisher, so those keys match the same
            // model names through separate list instances.
            get { return new List<string> { "DF-720", "DF-78", "DF-410", "DF-670", "DF-420", "DF-720(B)", "DF-670(B)", "DF-5100","DF-7100" }; }
        }

        private static List<string> _InnerShiftTray
        {
            // Backs the InnerShiftTray key in PropertiesMap.
            get { return new List<string> { "JS-7110" }; }
        }

        private static List<string> _MultiTrayFinisher
        {
            get { return new List<string> { "DF-650" }; }
        }

        private static List<string> _PunchingUnit
        {
            // Holds exactly the union of _Punch23Unit, _Punch2Unit, _Punch24Unit and _Punch4Unit,
            // with each code appearing in only one of them. A new code added here must also go
            // into one of those lists to keep the split complete.
            get { return new List<string> { "US", "EU", "FR", "JP", "SE" }; }
        }

        private static List<string> _PunchUnitMain
        {
            get { return new List<string> { "main" }; }
        }

        private static List<string> _PunchUnitSub
        {
            get { return new List<string> { "sub" }; }
        }

        private static List<string> _Punch23Unit
        {
            // Stored under the Punch23Unit key, the same string as the Description of
            // PunchOptions.Punch23Unit, whose numeric value is 3.
            get { return new List<string> { "US" }; }
        }

        private static List<string> _Punch2Unit
        {
            // Stored under the Punch2Unit key, which matches the Description of
            // PunchOptions.Punch2Unit, whose value is 2.
            get { return new List<string> { "JP" }; }
        }

        private static List<string> _Punch24Unit
        {
            // Stored under the Punch24Unit key, which matches the Description of
            // PunchOptions.Punch24Unit, whose value is 4. The list holds both EU and FR.
            get { return new List<string> { "EU", "FR" }; }
        }

        private static List<string> _Punch4Unit
        {
            get { return new List<string> { "SE" }; }
        }

        private static List<string> _Mailbox
        {
            // Backs the Mailbox key. It is exactly _FinisherMailbox plus _MainUnitMailbox, and no
            // name is in both of those, so a new mailbox model added to either part must also be
            // added here.
            get { return new List<string> { "M-2107","MT-710", "MT-1", "MB-720", "MT-720", "MT-720(B)", "MT-730", "MT-730(B)","MT-5100" }; }
        }

        private static List<string> _MainUnitMailbox
        {
            // Backs MailboxMainUnit. Its two names are the entries of _Mailbox that are not in
            // _FinisherMailbox.
            get { return new List<string> { "MT-730(B)" ,"MT-5100" }; }
        }

        private static List<string> _FinisherMailbox
        {
            // Backs MailboxFinisher: every entry of _Mailbox except the two main-unit models.
            get { return new List<string> { "M-2107","MT-710", "MT-1", "MB-720", "MT-720", "MT-720(B)","MT-730" }; }
        }

        private static List<string> _JobSeparator
        {
            // Backs the JobSeparator key in PropertiesMap.
            get { return new List<string> { "JS-710", "JS-700", "J-1402", "JS-410", "JS-670", "JS-720", "JS-420", "JS-700(B)", "JS-710(B)", "JS-670(B)", "JS-720(B)","JS-5100","JS-7100" }; }
        }

        private static List<string> _InnerJobSeparator
        {
            // Backs the InnerJobSeparator key; no name here appears in _JobSeparator.
            get { return new List<string> { "JS-730", "JS-732" }; }
        }

        private static List<string> _RightJobSeparator
        {
            // Backs the RightJobSeparator key in PropertiesMap.
            get { return new List<string> { "JS-731" }; }
        }

        private static List<string> _BookletFolder
        {
            // Backs the FoldingUnit key in PropertiesMap.
            get { return new List<string> { "BF-710", "BF-1", "BF-720", "BF-720(B)", "BF-730","BF-9100" }; }
        }

        private static List<string> _ZFoldUnit
        {
            // Backs the ZFoldUnit key in PropertiesMap.
            get { return new List<string> { "ZF-7100" }; }
        }


        #endregion

        /// <summary>
        /// Individual properties that contain a indexed list of options. These options correspond with the standard printer options above
        /// </summary>
        public static readonly Dictionary<string, List<string>> PropertiesMap = new Dictionary<string, List<string>> { 
            { "BulkFeeder", _BulkFeeder }, 
            { "EnvelopeFeeder", _EnvelopeFeeder }, 
            { "1000SheetFinisher", _1000Finisher }, 
            { "3000SheetFinisher", _3000Finisher },
            { "500SheetFinisher", _500Finisher },
            { "4000SheetFinisher", _4000Finisher },
            { "4000SheetFinisherDF7130", _4000Finisher100Staple },
            { "4000SheetFinisherDF7150", _4000Finisher100Staple },
            { "Mailbox", _Mailbox },
            { "MailboxMainUnit",_MainUnitMailbox},
            { "MailboxFinisher",_FinisherMailbox},
            { "InternalFinisher", _InnerFinisher }, 
            { "JobSeparator", _JobSeparator }, 
            { "FoldingUnit", _BookletFolder },
            { "InnerFinisher", _InnerFinisher },
            { "InnerShiftTray", _InnerShiftTray },
            { "ZFoldUnit",_ZFoldUnit},
            { "RightJobSeparator",_RightJobSeparator},
            { "InnerJobSeparator",_InnerJobSeparator},
            { "Punch23Unit",_Punch23Unit},
            { "Punch2Unit",_Punch2Unit},
            { "Punch24Unit",_Punch24Unit},
            { "LargeCapacityFeeder", _LargeCapacityCassette }, 
            { "Cassette2", _IndexedPaperFeeder},
            { "Cassette3", _IndexedPaperFeeder },
            { "Cassette4", _IndexedPaperFeeder },
            { "Cassette5",_IndexedPaperFeeder },
            { "MultipurposeFeeder2", _MultiPurposeCassette },
            { "MultipurposeFeeder3", _MultiPurposeCassette },
            { "MultipurposeFeeder4", _MultiPurposeCassette },
            { "MultipurposeFeeder5", _MultiPurposeCassette },
            { "SideFeeder5", _SideFeeder },
            { "Inserter", _Inserter },
            { "Cassette34", _Dual500Cassette },
            { "LargeCapacityFeeder34", _Dual1500Cassette},
            { "SideFeeder567", _IndexedThree500Cassette},
            { "LargeCapacitySideFeeder567", _IndexedThree500Cassette },
            };
    }
}
