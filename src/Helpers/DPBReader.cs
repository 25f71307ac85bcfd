/*
 * Loads per-model capability settings into the static GlobalSettings fields. A model name is first
 * looked up in ModelMap.ModelDpbGpdMap to get a file name. The embedded UPDdpb.xml resource is
 * then scanned for the Model element whose Name matches that file name, ignoring case. Each
 * Property child holds one typed value element, and its value is converted according to the
 * Property name and written to GlobalSettings. The method returns nothing, so callers read the
 * results from GlobalSettings afterwards; settings the XML does not mention keep their earlier
 * values.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Reflection;
using Jalrovik.Driver.DeviceSettingsApp.Data;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    public class DPBReader
    {
        static DPBReader _Instance;
        /// <summary>
        /// Created lazily on the first get and reused after that.
        /// </summary>
        public static DPBReader Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DPBReader();
                }

                return _Instance;
            }
        }

        public DPBReader()
        {
        }

        #region  ModelName check from "ESPTable.cs"
        public string GetDpbFileName(string modelName)
        {
            // Rows with fewer than three entries are skipped. Column 0 is compared with ==
            // (ordinal, case-sensitive), and only the first matching row is used.
            var row = ModelMap.ModelDpbGpdMap.FirstOrDefault(x => { return x != null && x.Length > 2 && x[0] == modelName; });
            return row != null ? row[2] : null;
        }
        public void GetDpbData(string modelName)
        {
            string dpbFileName = GetDpbFileName(modelName);
            // An unmapped model leaves every GlobalSettings value untouched.
            if (dpbFileName == null)
                return;
            Assembly assembly = this.GetType().GetTypeInfo().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("Jalrovik.Driver.DeviceSettingsApp.Data.UPDdpb.xml"))
            {
                // Skipping comments, processing instructions and whitespace matters here, because
                // the loops below throw on any node other than elements, text and the expected end
                // tags; indentation between elements would otherwise raise InvalidDataException.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;

                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    #region
                    // ReadToFollowing jumps to the next Model start element anywhere after the
                    // current position, so nesting depth does not matter.
                    while (reader.ReadToFollowing("Model"))
                    {
                        if (reader["Name"].ToLower() == dpbFileName.ToLower())
                        {
                            // Inside the matched Model, each node is expected to be a Property
                            // start element. After a Property has been consumed up to its end tag,
                            // this Read moves to the next sibling.
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Property")
                                {
                                    string name;
                                    string type;
                                    string val;
                                    name = reader["Name"];
                                    // A Property may contain several typed value elements in a
                                    // row. Each one goes through the switch under the same name,
                                    // so for a given setting the last value wins.
                                    while (reader.Read())
                                    {
                                        if (reader.NodeType != XmlNodeType.Element)
                                        {
                                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Property")
                                                break;
                                            // Anything other than an element or the closing
                                            // Property tag, such as bare text directly inside
                                            // Property, makes the data invalid.
                                            throw new InvalidDataException();
                                        }
                                        // The tag only has to be one of these four names. The
                                        // conversion itself depends on the Property name in the
                                        // switch, not on this tag.
                                        if (reader.Name != "Int32" && reader.Name != "String" && reader.Name != "Bool" && reader.Name != "ByteArray")
                                        {
                                            throw new InvalidDataException();
                                        }

                                        type = reader.Name;
                                        if (!reader.Read())   // move to value
                                            throw new InvalidDataException();

                                        // A value element with no text (an empty element) is
                                        // rejected here.
                                        if (reader.NodeType != XmlNodeType.Text)
                                            throw new InvalidDataException();

                                        val = reader.Value;
                                        // Advances to the closing tag of this value element so the
                                        // next iteration starts on a sibling.
                                        while (reader.Read())
                                        {
                                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == type)
                                                break;
                                        }

                                        // Property names not listed here are read and discarded.
                                        switch (name)
                                        {
                                            case "OEMID":
                                                // When IsUPD is already set, OEMID is ignored and
                                                // IsOEM keeps its current value.
                                                if (GlobalSettings.IsUPD)
                                                    break;
                                                // Only the exact text "1" gives true; "true" or "01"
                                                // give false.
                                                GlobalSettings.IsOEM = val == "1";
                                                break;
                                            case "ColorPrinter":
                                                GlobalSettings.IsColor = val == "1";
                                                break;

                                            case "Vendor":
                                                // Text that is not an integer, for example "abc",
                                                // sets VendorID to 0.
                                                int vendor = 0;
                                                if (int.TryParse(val, out vendor))
                                                    GlobalSettings.VendorID = vendor;
                                                else
                                                    GlobalSettings.VendorID = 0;
                                                break;
                                            case "ExtGroupIDValue":
                                                int extGroupID = 0;
                                                if (int.TryParse(val, out extGroupID))
                                                    GlobalSettings.ExtGroupID = extGroupID;
                                                else
                                                    GlobalSettings.ExtGroupID = 0;
                                                break;
                                            case "PrintCompletedEmail":
                                                GlobalSettings.IsPrintCompletedEmailSupported = val == "1";
                                                break;
                                            case "PrintSuspendEmail":
                                                GlobalSettings.IsPrintSuspendEmailSupported = val == "1";
                                                break;
                                            case "HardDiskSupport":
                                                GlobalSettings.HardDiskSupport = val == "1";
                                                break;
                                            case "RamDiskSupport":
                                                GlobalSettings.RamDiskSupport = val == "1";
                                                break;
                                            case "NewEMPS":
                                                GlobalSettings.NewEMPS = val == "1";
                                                break;
                                            case "MemSize":
                                                // MemSize and RamSize are stored as raw strings
                                                // without any parsing.
                                                GlobalSettings.MemSize = val;
                                                break;
                                            case "MaxRamSizeDeduct":
                                                int maxRamSizeDeduct = 0;
                                                if (int.TryParse(val, out maxRamSizeDeduct))
                                                    GlobalSettings.MaxRamSizeDeduct = maxRamSizeDeduct;
                                                else
                                                    GlobalSettings.MaxRamSizeDeduct = 0;
                                                break;
                                            case "RAMDefaultSize":
                                                int ramSize = 0;
                                                if (int.TryParse(val, out ramSize))
                                                    GlobalSettings.RAMDefaultSize = ramSize;
                                                else
                                                    GlobalSettings.RAMDefaultSize = 12;
                                                break;
                                            case "RamSize":
                                                GlobalSettings.RamSize = val;
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Any node that is not a Property start element, normally the
                                    // closing Model tag, ends the read. Values written up to this
                                    // point remain in GlobalSettings.
                                    return;
                                }
                            }
                            // The document ran out inside the matched Model, so only the first
                            // matching Model is ever processed; if no Model matches, the outer
                            // loop ends and nothing changes.
                            return;
                        }
                    }
                    #endregion
                }
            }
        }
        #endregion
    }
}
