// The scripts name ISubject both bare and as Fabrik.Core.ISubject: one type serves both.
global using ISubject = Fabrik.Core.ISubject;

// Namespaces the scripts import; the types they use from them live in the global namespace,
// because other scripts use the same types without these imports.
namespace Fabrik.Core.Apps { }
namespace Fabrik.Core.Audio { }
namespace Fabrik.Core.Flow { }
namespace Fabrik.Core.Localization { }
namespace Fabrik.Core.Modules { }
namespace Fabrik.Core.Popup { }
namespace Fabrik.Core.Sharing { }
namespace Fabrik.Core.UI { }
namespace Fabrik.FlowManagement { }
namespace LandanoStudios.Collections { }
namespace LandanoStudios.Extensions { }
namespace LandanoStudios.Reflection { }
namespace TelraTia.Application { }
namespace TelraTia.Telemetry { }
namespace BudgeUI { }
