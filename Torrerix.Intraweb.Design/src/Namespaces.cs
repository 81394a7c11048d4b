// Namespaces of the design package that IWBaseDesigner imports; nothing of them is used by the designers here.
namespace Torrerix.Intraweb.Design.DFM { }
namespace Torrerix.Intraweb.Design.AutoCreation { }
