/*
 * Wraps a file's name and bytes for DataContract transfer. The FromFile overloads build instances
 * from a disk path or from an in-memory array, and ToFile writes the bytes back to disk.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class FileDataContract:EntityBase
    {

        #region Public Properties

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] FileData { get; set; }

        /// <summary>
        /// Set only by the FromFile factories and not a DataMember, so a deserialized or directly
        /// assigned instance keeps 0 here whatever FileData holds.
        /// </summary>
        public int FileDataLength { get; private set; }
        #endregion

        #region static methods

        public static FileDataContract FromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");

            // Reads the whole file into memory at once; FileName keeps only the last path segment.
            var fileData = File.ReadAllBytes(filePath);
            return new FileDataContract
            {
                FileName = Path.GetFileName(filePath),
                FileDataLength = fileData.Length,
                FileData = fileData
            };
        }

        public static FileDataContract FromFile(byte[] fileContent, string fileName)
        {
            if (fileContent == null) throw new ArgumentNullException("fileContent");

            return new FileDataContract
            {
                FileName = fileName,
                FileDataLength = fileContent.Length,
                FileData = fileContent
            };
        }

        public static void ToFile(FileDataContract contract, string filePath)
        {

            // File.WriteAllBytes creates the target file or overwrites an existing one.
            File.WriteAllBytes(filePath, contract.FileData);
        }

        public static byte[] GetFileData(FileDataContract contract)
        {
            return contract.FileData;
        }
        #endregion
    }
}
