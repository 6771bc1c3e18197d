// Stands in for the vendor framework library: namespaces the app imports whose types it does not use.
namespace Com.Evletro.Common.Efa.MentzTicketing.Views { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Efa.Util { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Feedback { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Util.AppConfigService { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Util.Logger { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Util.String { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Util.Ticket.HanoverE2010 { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Views.Behaviors { internal static class NamespaceDoc { } }
namespace Com.Evletro.Common.Views.Interfaces { internal static class NamespaceDoc { } }
