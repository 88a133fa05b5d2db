// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: builds the element tree of
// an embedded .xaml onto its root object.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
  internal static class XamlLoader
  {
    private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
    private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
    private static readonly string[] PresentationNamespaces =
      { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media.Animation" };

    /// <summary>resourceLocator is "/Assembly;component/Path.xaml", the path being the embedded resource's name.</summary>
    internal static void Load( object component, Uri resourceLocator )
    {
      string[] parts = resourceLocator.OriginalString.TrimStart( '/' ).Split( ";component/" );
      Assembly assembly = Assembly.Load( parts[ 0 ] );
      XElement root;
      using ( IO.Stream stream = assembly.GetManifestResourceStream( parts[ 1 ] ) )
        root = XElement.Load( stream );
      Dictionary<string, object> scope = new Dictionary<string, object>( );
      if ( component is FrameworkElement element ) element.NameScope = scope;
      Fill( component, root, component, scope, assembly );
    }

    /// <summary>Sets the attributes of el on target and adds the elements below it.</summary>
    private static void Fill( object target, XElement el, object root, Dictionary<string, object> scope, Assembly assembly )
    {
      foreach ( XAttribute attribute in el.Attributes( ) )
      {
        string name = attribute.Name.LocalName;
        if ( attribute.IsNamespaceDeclaration || attribute.Name == X + "Class" ) continue;
        if ( attribute.Name == X + "Name" )
        {
          scope[ attribute.Value ] = target;
          target.GetType( ).GetProperty( "Name" )?.SetValue( target, attribute.Value );
        }
        else if ( name.Contains( '.' ) )
        {
          // Attached property such as Canvas.Left.
          Type owner = Resolve( Presentation, name.Split( '.' )[ 0 ], assembly );
          DependencyProperty dp = ( DependencyProperty )owner.GetField( name.Split( '.' )[ 1 ] + "Property" ).GetValue( null );
          ( ( DependencyObject )target ).SetValue( dp, Convert( attribute.Value, dp.PropertyType ) );
        }
        else if ( target.GetType( ).GetEvent( name ) is EventInfo ev )
        {
          // Event handlers are methods of the file's root class.
          ev.AddEventHandler( target, Delegate.CreateDelegate( ev.EventHandlerType, root, attribute.Value ) );
        }
        else
        {
          PropertyInfo property = target.GetType( ).GetProperty( name );
          property.SetValue( target, Convert( attribute.Value, property.PropertyType ) );
        }
      }

      // Children go only to a Panel's Children or a UserControl's Content, not through each type's
      // content property as in Silverlight, so an element inside a Button fails here.
      foreach ( XElement child in el.Elements( ) )
      {
        if ( child.Name.LocalName.Contains( '.' ) )
        {
          // Property element: only Resources, keyed by x:Name.
          var resources = ( Dictionary<string, object> )target.GetType( ).GetProperty( child.Name.LocalName.Split( '.' )[ 1 ] ).GetValue( target );
          foreach ( XElement resource in child.Elements( ) )
            resources[ ( string )resource.Attribute( X + "Name" ) ] = Build( resource, root, scope, assembly );
        }
        else if ( target is Panel panel ) panel.Children.Add( ( UIElement )Build( child, root, scope, assembly ) );
        else ( ( UserControl )target ).Content = ( UIElement )Build( child, root, scope, assembly );
      }
    }

    private static object Build( XElement el, object root, Dictionary<string, object> scope, Assembly assembly )
    {
      object created = Activator.CreateInstance( Resolve( el.Name.Namespace, el.Name.LocalName, assembly ) );
      Fill( created, el, root, scope, assembly );
      return created;
    }

    /// <summary>A clr-namespace type is looked for in the application's assembly, then in this stand-in, which holds Silverlight's own.</summary>
    private static Type Resolve( XNamespace ns, string name, Assembly assembly )
    {
      Assembly runtime = typeof( XamlLoader ).Assembly;
      if ( ns == Presentation )
        return PresentationNamespaces.Select( n => runtime.GetType( n + "." + name ) ).First( t => t != null );
      // The ;assembly= part is dropped: the type is sought only in the application's assembly and
      // then this stub, whatever assembly is named, unlike Silverlight.
      string clr = ns.NamespaceName.Substring( "clr-namespace:".Length ).Split( ';' )[ 0 ] + "." + name;
      return assembly.GetType( clr ) ?? runtime.GetType( clr, true );
    }

    private static object Convert( string value, Type type )
    {
      if ( type.IsEnum ) return Enum.Parse( type, value );
      if ( type == typeof( object ) ) return value;
      // Only enums and what ChangeType handles convert; Silverlight also applies type converters,
      // so a string such as a Thickness or Brush value fails here.
      return System.Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
    }
  }
}
