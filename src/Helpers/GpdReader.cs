/*
 * Finds the GPD data for a model. The model name is mapped through ModelMap to a GPD name, the
 * embedded UPDgpd.xml resource is scanned for a Model element with that name, and that element's
 * text is parsed as JSON into GpdData. A missing mapping, resource or matching element gives null,
 * and a match whose first content node isn't text throws InvalidDataException.
 */
using Jalrovik.Driver.DeviceSettingsApp.Data;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Xml;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    /// <summary>
    /// Helper class for UPDgpd.xml files
    /// </summary>
    public class GpdReader
    {
        private readonly string _gpdName;

        /// <summary>
        /// Initializes a <see cref="GpdReader"/> instance.
        /// </summary>
        /// <param name="modelName">Current product code.</param>
        public GpdReader(string modelName)
        {
            _gpdName = modelName;
        }

        /// <summary>
        /// Get the actual SetupGpd tag
        /// </summary>
        /// <param name="modelName">Current product code.</param>
        /// <returns>Read SetupGpd name.</returns>
        public string GetGpdFileName(string modelName)
        {
            // Takes the first map row whose first entry equals the model name exactly, case
            // included, and returns its second entry; null rows and rows with fewer than three
            // entries are skipped, and no match gives null.
            return ModelMap.ModelDpbGpdMap.FirstOrDefault(x=>x!=null && x.Length>2 && x[0] == modelName)?[1];
        }

        /// <summary>
        /// Parse the data in the GPD file
        /// </summary>
        /// <returns>Data of GPD file</returns>
        public GpdData GetGpdData()
        {
            var gpdName = GetGpdFileName(_gpdName);
            if (string.IsNullOrWhiteSpace(gpdName))
            {
                return null;
            }

            using (var stream = GetType().GetTypeInfo().Assembly?.GetManifestResourceStream("Jalrovik.Driver.DeviceSettingsApp.Data.UPDgpd.xml"))
            {
                if (stream == null)
                {
                    return null;
                }
                var readSetting = new XmlReaderSettings
                {
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true
                };

                using (var xmlReader = XmlReader.Create(stream, readSetting))
                {
                    // Walks the Model elements in document order; the first whose Name attribute
                    // matches, ignoring case, wins.
                    while (xmlReader.ReadToFollowing("Model"))
                    {
                        if (string.Equals(xmlReader["Name"], gpdName, StringComparison.InvariantCultureIgnoreCase)) // If the model name matches
                        {
                            // Steps to the element's first content node, which with whitespace and
                            // comments ignored is the JSON text; reaching the end of input stops
                            // the search.
                            if (xmlReader.Read() == false)
                            {
                                break;
                            }
                            if (xmlReader.NodeType != XmlNodeType.Text)
                            {
                                throw new InvalidDataException();
                            }
                            using (var ms = new MemoryStream())
                            using (var writer = new StreamWriter(ms))
                            {
                                writer.Write(xmlReader.Value);
                                writer.Flush();
                                var serializer = new DataContractJsonSerializer(typeof(GpdData));
                                // Rewinds the stream the writer just filled so the serializer
                                // reads from the start; the flush before it pushes the buffered
                                // text into the stream.
                                ms.Position = 0;
                                return serializer.ReadObject(ms) as GpdData;
                            }
                        }
                    }
                }
            }

            //If there is no matching model name, return null
            return null;
        }
    }
}
