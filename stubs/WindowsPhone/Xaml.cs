// Stand-in for the phone's XAML reader: builds a page or app from its XAML at run time, as
// Silverlight's Application.LoadComponent does. No layout; unknown attributes are skipped.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace WindowsPhone
{
    internal class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        readonly object component;

        internal Xaml(object component)
        {
            this.component = component;
        }

        internal void Fill(object target, XElement element)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && !a.Name.LocalName.Contains('.')))
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name" && component is FrameworkElement root)
                        root.Names[value] = target;
                }
                else if (type.GetEvent(name) is EventInfo e)
                {
                    var handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingMethodException(component.GetType().Name, value);
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, handler));
                }
                else if (type.GetProperty(name) is PropertyInfo property)
                {
                    if (value.StartsWith("{Binding"))
                    {
                        var converter = Regex.Match(value, @"Converter=\{StaticResource (\w+)\}");
                        ((FrameworkElement)target).Bindings.Add((property, converter.Success ? (IValueConverter)Resource(converter.Groups[1].Value) : null));
                    }
                    else
                        property.SetValue(target, Convert(value, property.PropertyType));
                }
            }
            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                var property = dot < 0
                    ? new[] { "Children", "Content", "Buttons" }.Select(type.GetProperty).FirstOrDefault(p => p != null)
                    : type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (var item in property == null ? Enumerable.Empty<XElement>() : dot < 0 ? new[] { child } : child.Elements())
                {
                    var value = Create(item);
                    var current = property.GetValue(target);
                    if (current is IDictionary dictionary)
                        dictionary.Add(item.Attribute(X + "Key").Value, value);
                    else if (current is IList list)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }

        object Create(XElement element)
        {
            var target = Activator.CreateInstance(TypeOf(element.Name));
            if (target is DataTemplate template)
                template.Build = () => Create(element.Elements().Single());
            else
                Fill(target, element);
            return target;
        }

        static Type TypeOf(XName name)
        {
            var clr = name.NamespaceName.StartsWith("clr-namespace:") ? name.NamespaceName.Substring(14).Split(';')[0] + "." + name.LocalName : null;
            return (clr != null
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clr)).FirstOrDefault(t => t != null)
                : typeof(Application).Assembly.GetTypes().FirstOrDefault(t => t.Name == name.LocalName && t.Namespace?.StartsWith("System.Windows") == true))
                ?? throw new TypeLoadException("No type for XAML element " + name);
        }

        object Resource(string key) => ((FrameworkElement)component).Resources[key];

        object Convert(string value, Type type)
        {
            if (value.StartsWith("{StaticResource "))
                return Resource(value.Substring(16).TrimEnd('}'));
            if (type == typeof(Brush))
                return new SolidColorBrush((Color)typeof(Colors).GetProperty(value).GetValue(null));
            if (type == typeof(Uri))
                return new Uri(value, UriKind.RelativeOrAbsolute);
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
