namespace XmlPropStreamer
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Diagnostics;
    /// <summary>
    /// light we implement a very light serialiser that 
    /// serialises properties alone for now and the
    /// objects those properties reference.
    /// </summary>
    public partial class XmlPropStreamer : IDisposable
    {
        /// <summary>
        /// UTF-8 with indentation, built by defaultWritterSettings in the constructor.
        /// </summary>
        private XmlWriterSettings writterSettings;
        private int firstObjectId;

        #region Private methods
        /// <summary>
        /// Settings our default settings
        /// </summary>
        /// <returns></returns>
        private XmlWriterSettings defaultWritterSettings()
        {
            return new XmlWriterSettings
            {
                Encoding = System.Text.Encoding.UTF8,
                Indent = true,
            };
        }
        #endregion

        public XmlPropStreamer() {
            this.firstObjectId = 0;
            this.writterSettings = this.defaultWritterSettings();
        }
        #region destructor, implementation of IDispose patern
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Dispose of managed resources.
            }
            else
            {
                // Dispose of unmanaged resources.
            }
        }

        //Implementing IDispose

        /// <summary>
        /// C# IDispose pattern support, using GC.SuppressFinalize()
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
        #region Xml Serialiser and Deserialiser
        public object fromXml(StreamReader reader)
        {
            object result = null;
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            result = readObject(document.DocumentElement);
            return result;
        }
        /// <summary>
        /// Serialise a object's properties to a xml document.
        /// POC sample
        /// This is not going to work once we have cyclical object references.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="content"></param>
        public void toXml(Stream writer, Object content)
        {
            if (null == writer)
            {
                // The parameter is named writer, but the exception reports "output".
                throw new System.ArgumentNullException("output");
            }
            if (null == content)
            {
                throw new System.ArgumentNullException("content");
            }

            XmlWriter output = null;
            try
            {
                output = XmlWriter.Create(writer, writterSettings);
                Type contentType = content.GetType();

                String assemblyDescriptionQualified = contentType.AssemblyQualifiedName;
                output.WriteStartElement("object");
                output.WriteAttributeString("type", assemblyDescriptionQualified);

                output.WriteStartElement("properties");
                // Only public instance properties are listed; indexers would throw in GetValue and
                // get an Exception element instead.
                PropertyInfo[] props = contentType.GetProperties();
                 Dictionary<int, Object> objectMap = new Dictionary<int, Object>();
                int nextObjectMapId = 0;
                for (int i = 0; i < props.Length; i++)
                {
                    PropertyInfo p1 = props[i];

                    output.WriteStartElement("prop");
                    output.WriteAttributeString("name", p1.Name);

                    Object val = null;

                    try
                    {
                        // A getter that throws is written as an Exception child element, and the
                        // loop moves to the next property.
                        val = p1.GetValue(content, null);
                    }
                    catch (Exception ex)
                    {
                        // The prop element is closed before the loop moves on.
                        output.WriteElementString("Exception", ex.ToString());
                        output.WriteEndElement();
                        continue;
                    }

                    if (null == val)
                    {
                        // A null value is written as a prop with neither value nor value_id, and
                        // the loop moves to the next property.
                        output.WriteEndElement();
                        continue;
                    }
                    if (val.GetType().IsPrimitive)
                    {
                        // Only primitive values are written inline. Strings, enums and structs are
                        // not primitive, so they are written by reference.
                        output.WriteAttributeString("value", val.ToString());
                    }
                    else {
                        // Non-primitive values are given sequential ids 0, 1, 2 and so on, in
                        // property order, and are written after the properties element by
                        // writeMembers. The same object reached through two properties gets two
                        // ids.
                        output.WriteAttributeString("value_id", ""+nextObjectMapId);
                        objectMap[nextObjectMapId++] = val;
                    }

                    output.WriteEndElement();

                }

                output.WriteEndElement();

                // Must run after properties is closed, so that member objects are written as
                // siblings of properties inside object.
                writeMembers(output, nextObjectMapId, objectMap);

                output.WriteEndElement();
                output.WriteEndDocument();
                output.Flush();

            }
            catch (Exception ex)
            {
                // On failure the writer is disposed, the stack trace is printed and the exception
                // goes on to the caller, since the stream may hold a partial document.
                if(null != output)
                   output.Dispose();

                Console.WriteLine(ex.StackTrace.ToString());
                throw;
            }
        }
      
        #endregion
    }
}
