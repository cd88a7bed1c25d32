/*
 * Reads and writes objects of any type as XML with XmlSerializer. Outcomes are reported through an
 * out XMLOperationResult instead of exceptions. Each handled failure is logged with the path and
 * mapped to a result code, and ReadXML returns default(T) in every failure case. WriteXML
 * overwrites the target file as UTF-8 without a byte-order mark, and a null object is rejected
 * before anything is written.
 */
using log4net;
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml.Serialization;

namespace Common.FileIO
{
    public class SerializeXML
    {
        /// <summary>
        /// One logger shared by both static methods.
        /// </summary>
        static ILog _log = Logger.GetLogger();

        public static T ReadXML<T>(string xmlpath, out XMLOperationResult result)
        {
            if (xmlpath == null)
            {
                _log.Error(String.Format("xml path is null. {0}", xmlpath));
                result = XMLOperationResult.PathEmpty;
                return default(T);
            }

            // A path that is empty or only whitespace is reported as PathEmpty, the same as null.
            if (String.IsNullOrWhiteSpace(xmlpath))
            {
                _log.Error(String.Format("xml path is empty or whitespace. {0}", xmlpath));
                result = XMLOperationResult.PathEmpty;
                return default(T);
            }

            T xmlObj;
            try
            {
                xmlObj = default(T);
                // FileMode.Open throws FileNotFoundException when the file is missing; it does not
                // create the file.
                using (var fileStream = new System.IO.FileStream(xmlpath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    xmlObj = (T)serializer.Deserialize(fileStream);
                }
                // A null deserialized object is treated as an invalid format, not as success.
                if (xmlObj != null)
                {
                    result = XMLOperationResult.Success;
                    try
                    {
                        // Touching the access time is secondary. Denied access here only logs a
                        // warning, and the result stays Success.
                        File.SetLastAccessTime(xmlpath, DateTime.Now);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        _log.Warn(e.Message + xmlpath);
                    }
                    return xmlObj;
                }
                else
                {
                    result = XMLOperationResult.FileFormatInvalid;
                    return default(T);
                }
            }
            catch (PathTooLongException e)
            {
                // PathTooLongException, DirectoryNotFoundException and FileNotFoundException
                // derive from IOException, so they must be caught before it to get their own
                // result codes.
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.PathTooLong;
                return default(T);
            }
            catch (NotSupportedException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.PathEmpty;
                return default(T);
            }
            catch (SecurityException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileAccessUnauthorized;
                return default(T);
            }
            catch (DirectoryNotFoundException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.DirectoryNotFound;
                return default(T);
            }
            catch (FileNotFoundException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileNotFound;
                return default(T);
            }
            catch (ArgumentException e)
            {
                // Invalid path characters and similar argument errors are all reported as
                // PathEmpty.
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.PathEmpty;
                return default(T);
            }
            catch (IOException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileAccessError;
                return default(T);
            }
            catch (InvalidOperationException e)
            {
                // XmlSerializer reports malformed or mismatching XML as InvalidOperationException,
                // hence FileFormatInvalid.
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileFormatInvalid;
                return default(T);
            }
            //log出力
            catch (Exception e)
            {
                // Anything not matched above, including UnauthorizedAccessException from opening
                // the file, ends up as FileAccessError.
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileAccessError;
                return default(T);
            }
        }

        public static void WriteXML<T>(T xmlClassObj, string xmlpath, out XMLOperationResult result)
        {
            if (xmlpath == null)
            {
                _log.Error(String.Format("xml path is null. {0}", xmlpath));
                result = XMLOperationResult.PathEmpty;
                return;
            }

            if (String.IsNullOrWhiteSpace(xmlpath))
            {
                _log.Error(String.Format("xml path is empty or whitespace. {0}", xmlpath));
                result = XMLOperationResult.PathEmpty;
                return;
            }

            // A null object gives FileFormatInvalid, and no file is opened.
            if (xmlClassObj == null)
            {
                _log.Error(String.Format("xml object is null.", new object[] { }));
                result = XMLOperationResult.FileFormatInvalid;
                return;
            }

            try
            {
                // Passing false overwrites any existing file; new UTF8Encoding(false) writes no
                // byte-order mark.
                using (StreamWriter sw = new StreamWriter(xmlpath, false, new UTF8Encoding(false)))
                {
                    XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    serializer.Serialize(sw, xmlClassObj);
                    result = XMLOperationResult.Success;
                }
            }
            catch (UnauthorizedAccessException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileAccessUnauthorized;
            }
            catch (DirectoryNotFoundException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.DirectoryNotFound;
            }
            catch (PathTooLongException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.PathTooLong;
            }
            catch (ArgumentException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.PathEmpty;
            }
            catch (SecurityException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileAccessUnauthorized;
            }
            catch (IOException e)
            {
                _log.Error(e.Message + xmlpath);
                result = XMLOperationResult.FileAccessError;
            }
            catch (InvalidOperationException e)
            {
                _log.Error(e.Message + xmlpath);
                // Here InvalidOperationException means the object or its type could not be
                // serialized. Exception types not listed in these catches propagate to the caller.
                result = XMLOperationResult.XMLObjectFormatInvalid;
            }
        }

    }
}
