// Stands in for the vendor framework library: namespaces the app imports whose types it does not use.
namespace Com.Evletro.Companion.Efa.Controller.Disruption { internal static class NamespaceDoc { } }
namespace Com.Evletro.Companion.Efa.Enums { internal static class NamespaceDoc { } }
namespace Com.Evletro.Companion.Efa.Util { internal static class NamespaceDoc { } }
namespace Com.Evletro.Companion.Efa.ViewModels.PersonalArea { internal static class NamespaceDoc { } }
namespace Com.Evletro.Companion.Efa.Views.StaticResource { internal static class NamespaceDoc { } }
namespace Com.Evletro.Companion.Extensions { internal static class NamespaceDoc { } }
namespace Com.Evletro.Companion.Menu.Controller { internal static class NamespaceDoc { } }
namespace Mentz.Companion.Animation { internal static class NamespaceDoc { } }
