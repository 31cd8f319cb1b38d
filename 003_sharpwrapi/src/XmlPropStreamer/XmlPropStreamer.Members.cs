namespace XmlPropStreamer
{
    using System;
    using System.Xml;
    using System.Reflection;
    using System.Globalization;
    using System.ComponentModel;
    using System.Collections.Generic;

    public partial class XmlPropStreamer
    {
        #region Member objects
        /// <summary>
        /// Writes one member element an object that toXml gave an id, after the properties:
        /// &lt;member id="N" type="assembly-qualified type"&gt;text&lt;/member&gt;, the text from
        /// the type's TypeConverter in the invariant culture.
        /// </summary>
        private void writeMembers(XmlWriter output, int count, Dictionary<int, Object> objectMap)
        {
            for (int id = 0; id < count; id++)
            {
                Object member = objectMap[id];
                Type memberType = member.GetType();
                TypeConverter converter = TypeDescriptor.GetConverter(memberType);

                output.WriteStartElement("member");
                output.WriteAttributeString("id", "" + id);
                output.WriteAttributeString("type", memberType.AssemblyQualifiedName);
                output.WriteString(converter.ConvertToInvariantString(member));
                output.WriteEndElement();
            }
        }

        /// <summary>
        /// Builds the object that an object element describes: its type created through the
        /// parameterless constructor, then each writable property set from its prop, a primitive
        /// from value (in the culture toXml wrote it in) or a member from value_id (through the
        /// property type's TypeConverter, in the invariant culture). A prop that holds an
        /// Exception, a read-only property and a type with no conversion from text keep their
        /// default.
        /// </summary>
        private object readObject(XmlElement objectElement)
        {
            Type contentType = Type.GetType(objectElement.GetAttribute("type"), true);
            object result = Activator.CreateInstance(contentType);

            Dictionary<string, XmlElement> members = new Dictionary<string, XmlElement>();
            foreach (XmlElement member in objectElement.SelectNodes("member"))
            {
                members[member.GetAttribute("id")] = member;
            }

            foreach (XmlElement prop in objectElement.SelectNodes("properties/prop"))
            {
                PropertyInfo p1 = contentType.GetProperty(prop.GetAttribute("name"));
                if (null != prop["Exception"] || null == p1 || !p1.CanWrite)
                {
                    continue;
                }
                if (prop.HasAttribute("value"))
                {
                    p1.SetValue(result, Convert.ChangeType(prop.GetAttribute("value"), p1.PropertyType, CultureInfo.CurrentCulture), null);
                }
                else if (prop.HasAttribute("value_id"))
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(p1.PropertyType);
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        p1.SetValue(result, converter.ConvertFromInvariantString(members[prop.GetAttribute("value_id")].InnerText), null);
                    }
                }
            }
            return (result);
        }
        #endregion
    }
}
