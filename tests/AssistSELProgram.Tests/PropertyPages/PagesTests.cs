/*
 * This checks that the property dialogs do not navigate to a page missing from the assembly. Every
 * string literal in the property dialog assembly's metadata that matches a page's component URI is
 * gathered. Those names are mapped to the lower-case .baml keys WPF uses in the assembly's
 * g.resources. The test then checks that the set holds the expected number of pages and that each
 * of them is a compiled resource.
 */
using System.Collections;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace AssistSELProgram.Tests.PropertyPages
{
    public class PagesTests
    {
        [Fact]   // every page URI the compiled view models navigate to is a compiled page (BAML) of the assembly
        public void EveryPageTheDialogsNavigateToIsInTheAssembly()
        {
            // PropertyData serves only to locate the assembly that holds the dialogs and their
            // pages.
            var assembly = typeof(Fenrorex.Sel.Property.PropertyData).Assembly;
            var pages = new System.Collections.Generic.HashSet<string>();
            using (var pe = new PEReader(System.IO.File.OpenRead(assembly.Location)))
            {
                var md = pe.GetMetadataReader();
                // This walks the user-string heap, which holds the assembly's string literals,
                // entry by entry until the next handle is nil.
                for (var h = MetadataTokens.UserStringHandle(1); !h.IsNil; h = md.GetNextHandle(h))
                {
                    var m = Regex.Match(md.GetUserString(h), @"^PropertyDialog;component/(PropertyDialog/View/Page/\w+)\.xaml$");
                    // Compiled pages are stored in g.resources under the lower-cased path with a
                    // .baml extension, so the URI is rewritten to that form.
                    if (m.Success) pages.Add(m.Groups[1].Value.ToLowerInvariant() + ".baml");
                }
            }
            using var reader = new ResourceReader(assembly.GetManifestResourceStream("PropertyDialog.g.resources"));
            var baml = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToHashSet();

            // The HashSet counts each page once, even when several view models navigate to it.
            Assert.Equal(79, pages.Count);
            // Assert.Subset takes the superset first, so every page found must be a key in the
            // resources.
            Assert.Subset(baml, pages);
        }
    }
}
