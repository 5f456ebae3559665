/*
 * Wraps a CLR Type as browsable type info. The type name is the wrapped type's full name, no base
 * types are reported, and the attribute that holds an object's name is given as the fixed string
 * "Name".
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class CustomPropertyBrowsableTypeInfo : IBrowsableTypeInfo
    {
        private readonly Type m_TcGatewayBrowsableObjectType;

        internal CustomPropertyBrowsableTypeInfo(Type type)
        {
            m_TcGatewayBrowsableObjectType = type;
        }

        string IBrowsableTypeInfo.TypeName
        {
            // For typeof(string), the type the grid rows pass in, this yields "System.String".
            get { return m_TcGatewayBrowsableObjectType.FullName; }
        }
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            // Returns null rather than an empty array when asked for base types.
            return null;
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            throw new NotImplementedException();
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            throw new NotImplementedException();
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            throw new NotImplementedException();
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
          return "Name";
        }

    }
}
