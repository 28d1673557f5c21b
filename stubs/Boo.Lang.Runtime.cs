// Stand-in for the Boo runtime's namespace: four scripts import it and use nothing from it.
namespace Boo.Lang.Runtime { }
