/*
 * Finds the device-settings data for a model. The constructor's model name is mapped to a settings
 * file name through ModelMap.ModelDpbGpdMap. GetGpdData then scans an XML resource embedded in the
 * assembly for the Model element with that name. That element's text holds JSON, which is
 * deserialized into a GpdData. Null comes back when any step finds nothing.
 */
using Jalrovik.Driver.DeviceSettingsApp.Data;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Reflection;
using System.Xml;

namespace Jalrovik.Driver.DeviceSettingsApp.Helpers
{
    public class GPDReader
    {
        private string _GpdName;

        public GPDReader(string modelName)
        {
            _GpdName = modelName;
        }

        /// <summary>
        /// idenfity the gpd file name based on the model name
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns>string</returns>
        public String GetGPDFileName(string modelName)
        {
            // Only entries with more than two elements count, and the first element must match
            // modelName exactly, case included. For example, the entry {"A","B","C"} looked up
            // with "A" gives "B", while an entry of length 2 is skipped even when its first
            // element matches.
            string[] result = ModelMap.ModelDpbGpdMap.FirstOrDefault(
                x => x != null && x.Length > 2 && x[0] == modelName);

            if (result != null)
            {
                return result[1];
            }
            return null;
        }

        public GpdData GetGpdData()
        {
            // The name comes from the model passed to the constructor, not from a parameter, so
            // each instance reads data for one model only.
            string gpdName = this.GetGPDFileName(_GpdName);

            if (string.IsNullOrWhiteSpace(gpdName))
                return null;
            
            var assembly = GetType().GetTypeInfo().Assembly;

            if (assembly == null)
                return null;

            using (var stream = assembly.GetManifestResourceStream("Jalrovik.Driver.DeviceSettingsApp.Data.UPDgpd.xml"))
            {
                if (stream == null)
                    return null;

                var settings = new XmlReaderSettings();
                if (settings == null)
                    return null;
                settings.IgnoreComments = true;  
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;
                
                using (var reader = XmlReader.Create(stream, settings))
                {
                    if (reader == null)
                        return null;
                    // Every Model element in document order is checked, and its Name attribute is
                    // compared with the file name ignoring case. The first match decides the
                    // result.
                    while (reader.ReadToFollowing("Model"))
                    {
                        
                        if (reader["Name"].ToLower() == gpdName.ToLower())
                        {
                            // The node right after a matching start tag must be its text content,
                            // which holds the JSON. Any other node type throws
                            // InvalidDataException, and reaching the end of input stops the scan
                            // so the method returns null.
                            if (!reader.Read())
                                break;
                            if (reader.NodeType == XmlNodeType.Text)
                            {
                                using (var memoryStream = new MemoryStream())
                                {
                                    if (memoryStream == null)
                                        return null;

                                    using (var writer = new StreamWriter(memoryStream))
                                    {
                                        if (writer == null)
                                            return null;

                                        writer.Write(reader.Value);
                                        // Flushing moves the buffered text into the memory stream,
                                        // and the reset position lets the serializer read it from
                                        // the start.
                                        writer.Flush();

                                        DataContractJsonSerializer serializerDeserializer
                                            = new DataContractJsonSerializer(typeof(GpdData));
                                        if (serializerDeserializer == null)
                                            return null;
                                        memoryStream.Position = 0;
                                        return serializerDeserializer.ReadObject(memoryStream) as GpdData;
                                    }
                                }
                            }
                            else
                                throw new InvalidDataException();
                        }
                    }
                }
            }
            return null;
        }
    }
}
