// Stands in for the plugins behind HighLowPanel's `using GoogleSheet;` and `using UI;`: only the namespaces must exist.
namespace GoogleSheet { internal static class GoogleSheetNamespace { } }
namespace UI { internal static class UINamespace { } }
