/*
 * Evaluates a WPF Binding's path against an object by reflection, outside the binding engine. The
 * public overload builds a source object and a dotted path from the Binding. It hands them to the
 * private recursive overload, which resolves one segment per call and descends into the value it
 * got.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Helpers
{
    /// <summary>
    /// Вспомогательные методы для привязки данных к элементам пользовательского интерфейса
    /// </summary>
    public static class BindingHelper
    {
        /// <summary>
        /// Вычислить путь к привязке
        /// </summary>
        /// <param name="b">Объект привязки</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object EvalBinding(Binding b)
        {
            // Only a Binding with a Path and either an XPath or a Source is evaluated; any other
            // returns null.
            if (b.Path != null && (b.XPath != null || b.Source != null))
            {
                var ob = b.Source;
                var path = b.Path?.Path ?? "";
                if (b.XPath != null)
                {
                    // With an XPath, a missing Source falls back to App.Instance and XPath becomes
                    // the leading segment: XPath "Settings" with Path "Theme.Name" gives
                    // "Settings.Theme.Name".
                    ob = ob ?? App.Instance;

                    path = !string.IsNullOrEmpty(path) ? $"{b.XPath}.{path}" : b.XPath;
                }

                return EvalBinding(ob, path);
            }

            return null;
        }

        static object EvalBinding(object ob, string path)
        {
            // An empty path yields null, not the object itself.
            var sp = !string.IsNullOrEmpty(path) ? path.Split( '.' ) : null;
            if (sp != null && sp.Any() && ob != null)
            {
                int kl;
                var t   = ob.GetType( );
                var p   = t.GetProperty( sp[0] );
                if ( p == null )
                {
                    // If the runtime type has no public property of that name, each implemented
                    // interface is searched in turn and the first match wins.
                    kl = 0;
                    while ( kl < t.GetInterfaces( ).Length )
                    {
                        var ss = t.GetInterfaces( ) [kl];
                        p = ss.GetProperty( sp [0] );
                        if ( p != null )
                        {
                            break;
                        }

                        kl++ ;
                    }
                }

                if ( p != null )
                {
                    var p1 = sp.Length >= 1 ? string.Join( ".", sp.Skip( 1 ) ) : "";
                    var o1 = p.GetValue( ob );

                    // A null intermediate value ends the walk and returns that null.
                    if ( !string.IsNullOrEmpty( p1 ) && o1 != null )
                    {
                        return EvalBinding( o1, p1 );
                    }
                    else
                    {
                        return o1;
                    }
                }
            }

            return null;
        }
    }
}
