// Namespaces that 004's files import without using anything from them: they only need to exist.
namespace Prisarex.Extensions.MVVM.Commands { }
namespace Prisarex.Extensions.MVVM.Events { }
namespace Prisarex.UI.Graphs.Graphs.UsageEllipse { }
namespace Prisarex.UI.Progress { }
namespace Prisarex.AstronomyV2.UI.Styles { }
namespace Prisarex.AstronomyV2.UI.Properties { }
namespace Prisarex.AstronomyV2.UI.Extenders { }
