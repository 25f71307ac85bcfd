/*
 * Turns a comma-separated list of installed device options into a comma-separated list of property
 * keys that the model's GPD data offers. GetDeviceOptions first scans the list for repeats of its
 * first entry and for the PF-780, PF-740 and PF-730 entries. It then asks GetAvailableOptions
 * which GPD properties have more than one choice. A property is kept only if one of its
 * InstallableOptionMapData.PropertiesMap names appears in the list and its slot rule passes.
 * GetExternalStorage and GetPunchOptions instead read a stored setting and return the
 * DescriptionAttribute text of the matching enum members.
 */
using Jalrovik.Driver.DeviceSettingsApp.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    public class DeviceOptionMap
    {
        /// <summary>
        /// Returns null for a null, empty or whitespace list, or when GetAvailableOptions yields
        /// null. It returns an empty string when no property passes; otherwise keys are joined in
        /// the order GetAvailableOptions enumerates them.
        /// </summary>
        public static string GetDeviceOptions(string optionsList)
        {
            if (String.IsNullOrEmpty(optionsList) ||
                String.IsNullOrWhiteSpace(optionsList))
            {
                return null;
            }
            string result = "";
            // Split always yields at least one element, so index 0 exists below; entries are not
            // trimmed, so a space after a comma stops a name from matching.
            string[] kactOptionsList = optionsList.Split(',');
            // cassetteCount counts the entries directly after the first one that repeat it; the
            // two flags record the PF entries that may follow those repeats.
            int cassetteCount = 0;
            bool hasBookletFinisher = false;
            bool hasFinisher2 = false;
            // Scans from the second entry and stops at the first entry that is neither a copy of
            // entry 0 nor PF-780 or PF-740. Example: "A,A,A,X" gives cassetteCount 2 and stops at
            // X; "A,PF-740,PF-730" sets both flags, then stops at PF-730 itself.
            for (int i = 1; i < kactOptionsList.Length; i++)
            {
                if (string.Compare(kactOptionsList[0], kactOptionsList[i]) == 0)
                {
                    cassetteCount ++;
                }
                else if (string.Compare(kactOptionsList[i], "PF-780") == 0
                    || string.Compare(kactOptionsList[i], "PF-740") == 0)
                {
                    hasBookletFinisher = true;
                    // PF-730 counts only immediately after PF-780 or PF-740; without it the scan
                    // ends here with hasFinisher2 still false.
                    if (i + 1 >= kactOptionsList.Length
                        || string.Compare(kactOptionsList[i + 1], "PF-730") != 0)
                    {
                        break;
                    }
                    hasFinisher2 = true;
                }
                else
                {
                    break;
                }
            }
            var availableOptions = GetAvailableOptions();
            if (availableOptions == null)
            {
                return null;
            }
            List<string> kactListOptions = new List<string>(kactOptionsList);
            foreach (var option in availableOptions)
            {
                // Value is true unless the GPD property has exactly one option, so single-choice
                // properties are never reported.
                if (option.Value == true)
                {
                    var sourceOption = InstallableOptionMapData.PropertiesMap.FirstOrDefault(x => x.Key == option.Key);
                    // For a key the map lacks, FirstOrDefault returns a default KeyValuePair whose
                    // Key is null, so that property is skipped.
                    if (sourceOption.Key == null) continue;
                    // A property passes this gate only if at least one of its mapped names appears
                    // somewhere in the split list, at any position.
                    string validOptions = InstallableOptionMapData.PropertiesMap[option.Key].FirstOrDefault(x => kactListOptions.Contains(x));
                    if (validOptions == null) continue;
                    bool isValidInstallableOption = false;
                    // The slot rules below further restrict cassettes, feeders and side feeders;
                    // any other key that reached this point is accepted.
                    switch (option.Key)
                    {
                        case "Cassette2":
                            {
                                // Length >= 1 always holds after Split, so both branches come down
                                // to entry 0 being a Cassette2 name, and cassetteCount does not
                                // change the outcome.
                                if (kactOptionsList.Length >= 1 
                                    && InstallableOptionMapData.PropertiesMap["Cassette2"].Contains(kactOptionsList[0])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                else if (InstallableOptionMapData.PropertiesMap["Cassette2"].Contains(kactOptionsList[0])
                                    && cassetteCount != 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "Cassette3":
                            {
                                // Cassette3 passes when entry 1 is a Cassette3 name and there are
                                // no repeats, or when the list holds the literal "Cassette 3" or
                                // cassetteCount is at least 1. Cassette4 and Cassette5 follow the
                                // same pattern with entries 2 and 3 and thresholds 2 and 3.
                                // Example: "A,A,A" gives cassetteCount 2, so Cassette3 and
                                // Cassette4 pass the count test but Cassette5 does not.
                                if (kactOptionsList.Length >= 2
                                    && InstallableOptionMapData.PropertiesMap["Cassette3"].Contains(kactOptionsList[1])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                else if (kactOptionsList.Contains("Cassette 3") || cassetteCount >= 1)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "Cassette4":
                            {
                                if (kactOptionsList.Length >= 3
                                    && InstallableOptionMapData.PropertiesMap["Cassette4"].Contains(kactOptionsList[2])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                else if (kactOptionsList.Contains("Cassette 4") || cassetteCount >= 2)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "Cassette5":
                            {
                                if (kactOptionsList.Length >= 4
                                    && InstallableOptionMapData.PropertiesMap["Cassette5"].Contains(kactOptionsList[3])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                else if (kactOptionsList.Contains("Cassette 5") || cassetteCount >= 3)

                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }

                        case "MultipurposeFeeder2":
                            {
                                // Feeders use two independent tests: the positional test with no
                                // repeats, or cassetteCount exactly equal to the feeder's number.
                                // "A,A,A" (count 2) passes MultipurposeFeeder2 but not
                                // MultipurposeFeeder3.
                                if (kactOptionsList.Length >= 1
                                    && InstallableOptionMapData.PropertiesMap["MultipurposeFeeder2"].Contains(kactOptionsList[0])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                if (cassetteCount == 2)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "MultipurposeFeeder3":
                            {
                                if (kactOptionsList.Length >= 2
                                    && InstallableOptionMapData.PropertiesMap["MultipurposeFeeder3"].Contains(kactOptionsList[1])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                if (cassetteCount == 3)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "MultipurposeFeeder4":
                            {
                                if (kactOptionsList.Length >= 3
                                    && InstallableOptionMapData.PropertiesMap["MultipurposeFeeder4"].Contains(kactOptionsList[2])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                if (cassetteCount == 4)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "MultipurposeFeeder5":
                            {
                                if (kactOptionsList.Length >= 4
                                    && InstallableOptionMapData.PropertiesMap["MultipurposeFeeder5"].Contains(kactOptionsList[3])
                                    && cassetteCount == 0)
                                {
                                    isValidInstallableOption = true;
                                }
                                if (cassetteCount == 5)
                                {
                                    isValidInstallableOption = true;
                                }
                                break;
                            }
                        case "SideFeeder567":
                            {
                                // SideFeeder567 needs PF-780 or PF-740 followed directly by PF-730
                                // in the scan; LargeCapacitySideFeeder567 needs only PF-780 or
                                // PF-740.
                                if (!hasFinisher2)
                                {
                                    break;
                                }
                                isValidInstallableOption = true;
                                break;
                            }
                        case "LargeCapacitySideFeeder567":
                            {
                                if (!hasBookletFinisher)
                                {
                                    break;
                                }
                                isValidInstallableOption = true;
                                break;
                            }
                        default:
                            isValidInstallableOption = true;
                            break;
                    }    
                    if(isValidInstallableOption)
                    {
                        string newOption = option.Key;
                        // The comma goes before every key but the first, so the result has no
                        // leading or trailing separator.
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            newOption = "," + newOption;
                        }
                        result = result + newOption;
                    }                                    
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a model name from the queue model name, the output type and, outside OEM mode, a
        /// brand prefix, then reads that model's GPD data. It returns null if the queue model name
        /// is blank or no GPD data is found.
        /// </summary>
        public static Dictionary<string, bool> GetAvailableOptions()
        {
            Dictionary<string, bool> optionsDictionary = new Dictionary<string, bool>();
            
            string queueModelName = KactConnect.GetUpdModelName();
            string UpdModelName = queueModelName + " v4 KX (" + GlobalSettings.OutputType + ")";
            if (!GlobalSettings.IsOEM)
            {
                UpdModelName = "Jalrovik " + UpdModelName;
            }
 
            if (string.IsNullOrWhiteSpace(queueModelName)) 
            {
                return null;
            }
            GpdData gpdData = new GpdReader(UpdModelName).GetGpdData();

            if (gpdData == null)
            {
                return null;
            }
            foreach (GpdPrinterPropertySet printerProperty in gpdData.PrinterProperties)
            {
                // A property with zero options also maps to true; only exactly one option gives
                // false. A property name repeated in PrinterProperties makes Dictionary.Add throw
                // ArgumentException.
                bool hasOptions = !(printerProperty.Options.Count == 1);
                optionsDictionary.Add(printerProperty.Property, hasOptions);
            }
            return optionsDictionary;

        }

        /// <summary>
        /// Parses each comma-separated entry of the stored ExternalStorage value as an
        /// ExternalMemoryOptions member name, case-sensitively, and joins the members' Description
        /// texts with Utility.ConcatString.
        /// </summary>
        public static string GetExternalStorage()
        {
            string[] externalStorageOptions = Convert.ToString(Utility.LoadSpecificValue("ExternalStorage")).Split(',');
            string result = "";
            
            foreach(string externalStorageOption in externalStorageOptions)
            {
                try
                {
                    DeviceOptionsData.ExternalMemoryOptions extMemory = (DeviceOptionsData.ExternalMemoryOptions)Enum.Parse(typeof(DeviceOptionsData.ExternalMemoryOptions), externalStorageOption);
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])extMemory.GetType().GetField(extMemory.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (!string.IsNullOrWhiteSpace(attributes[0]?.Description))
                    {
                        result = Utility.ConcatString(result, attributes[0].Description);
                    }
                }
                catch(ArgumentException)
                {
                    // A single entry that fails to parse discards every description gathered so
                    // far. A missing or empty stored value splits into one empty entry, which
                    // Enum.Parse rejects, so that also yields an empty string.
                    return "";
                }
            }            
            
            return result;
        }

        public static string GetPunchOptions()
        {
            
            // A stored value that is not a number reads as 0, no punch.
            int.TryParse(Convert.ToString(Utility.LoadSpecificValue("PunchCount")), out int punchCount);
            string result = "";
            try
            {
                // Casting an int to an enum never fails, so a number that names no member gives
                // an empty string here.
                DeviceOptionsData.PunchOptions punch = (DeviceOptionsData.PunchOptions)punchCount;
                if (!Enum.IsDefined(punch))
                {
                    return "";
                }
                // The description comes from the DescriptionAttribute on the enum member's field;
                // a blank one leaves the result empty.
                DescriptionAttribute[] attributes = (DescriptionAttribute[])punch.GetType().GetField(punch.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (!string.IsNullOrWhiteSpace(attributes[0]?.Description))
                {
                    result = attributes[0].Description;
                }
            }
            catch (ArgumentException)
            {
                return "";
            }
            return result;
        }
    }
}
