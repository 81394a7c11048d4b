// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): namespaces that the editor imports but takes no type from; each needs one type to exist.
namespace Comzept.Genesis.NetRix.Expressions { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.Util { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.Global { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.AbstractModel { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.Tags { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.Utils { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.Managers { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.Rendering { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.Rendering.Gdi { internal class NamespaceMarker { } }
namespace Comzept.Genesis.NetRix.WebEditing.Rendering.Win32 { internal class NamespaceMarker { } }
