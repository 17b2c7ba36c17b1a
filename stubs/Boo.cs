// Stand-in for the Boo runtime namespaces (Boo, Boo.Lang, Boo.Lang.Runtime): three scripts import
// them and call nothing in them, and NuGet serves no Boo.Lang.
namespace Boo.Lang.Runtime { class RuntimeServices { } }
