namespace XmlPropStreamer
{
    using System;
    using System.Xml;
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
        #endregion
    }
}
