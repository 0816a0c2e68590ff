// Stand-in for the Windows Phone 8 runtime's XAML reader. It builds elements, string/bool/enum/Uri attribute
// values, event handlers, x:Name, content and property elements; what it doesn't model (layout, styles,
// {StaticResource} values, attached properties, Resources) is skipped.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        internal static XElement Read(Assembly assembly, string file)
        {
            using (var stream = assembly.GetManifestResourceStream(file))
                return XElement.Load(stream);
        }

        /// <summary>
        /// Sets the element's attributes and children on target; root holds the handlers and the names.
        /// </summary>
        internal static void Build(object target, XElement element, object root)
        {
            Type type = target.GetType();
            // An attribute that matches no event and no writable property is ignored here, where
            // the phone's parser fails the load.
            foreach (var attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)root).names[value] = target;
                    if (target is FrameworkElement named)
                        named.Name = value;
                }
                else if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || value.StartsWith("{"))
                    continue;
                else if (type.GetEvent(name) is EventInfo handled)
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, root, value));
                else if (type.GetProperty(name) is PropertyInfo property && property.CanWrite)
                    property.SetValue(target, property.PropertyType == typeof(Uri) ? new Uri(value, UriKind.RelativeOrAbsolute)
                        : property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value)
                        : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            string content = type.GetCustomAttribute<ContentPropertyAttribute>()?.Name;
            foreach (var child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                var property = type.GetProperty(dot < 0 ? content ?? "" : child.Name.LocalName.Substring(dot + 1));
                // A child that names a property the type lacks is dropped silently, and so is
                // plain content on a type with no content property; the phone's XAML parser
                // rejects such markup.
                if (property == null)
                    continue;
                foreach (var item in dot < 0 ? new[] { child } : child.Elements())
                {
                    object value = Create(item, root);
                    if (property.GetValue(target) is IList list)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }

        private static object Create(XElement element, object root)
        {
            string ns = element.Name.NamespaceName == Presentation ? "System.Windows.Controls"
                : element.Name.NamespaceName.Split(';')[0].Substring("clr-namespace:".Length);
            string typeName = ns + "." + element.Name.LocalName;
            Type type = typeof(Xaml).Assembly.GetType(typeName) ?? Type.GetType(typeName);
            if (type == typeof(string))
                return element.Value;
            object created = Activator.CreateInstance(type);
            Build(created, element, root);
            return created;
        }
    }
}
