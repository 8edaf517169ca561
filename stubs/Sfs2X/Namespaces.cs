// Stand-in for the Sfs2X namespaces that the game names in using lines but takes nothing from.
namespace Sfs2X.Logging { }
namespace Sfs2X.Protocol { }
namespace Sfs2X.Exceptions { }
namespace Sfs2X.Util { }
