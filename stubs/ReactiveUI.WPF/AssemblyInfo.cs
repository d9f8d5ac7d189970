// Stands in for ReactiveUI.WPF: the XAML namespace and the version ReactiveUI looks its
// platform registrations up under (ReactiveUI.Wpf.Registrations, same version as ReactiveUI).
using System.Reflection;
using System.Windows.Markup;

[assembly: AssemblyVersion("20.1.0.0")]
[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]
[assembly: XmlnsPrefix("http://reactiveui.net", "rxui")]
