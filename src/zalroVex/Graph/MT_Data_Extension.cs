/*
 * Extension methods that return display text for graph, curve, test config, test action, gauge and
 * train config records. Each one looks up the record's localization key through
 * LanguageCommon.GetValue and falls back to the record's own text field when the lookup result is
 * null or empty. The methods are independent and share no state.
 */
using zalroVex.Graph;

namespace zalroVex.Graph
{
    public static class MT_Data_Extension
    {
        public static string GetLocalizedTableName(this MT_Data_Graph graph)
        {
            // The default passed here is non-empty, so TableName is used only when GetValue itself
            // yields null or an empty string.
            var localName = Client.Language.LanguageCommon.GetValue(graph.TableNameKey, "Error Language!");
            return string.IsNullOrEmpty(localName) ? graph.TableName : localName;
        }

        public static string GetLocalizedCurveTitle(this MT_Data_GraphCurve curve)
        {
            var localName = Client.Language.LanguageCommon.GetValue(curve.TitleLocalKey, "Error Language!");
            return string.IsNullOrEmpty(localName) ? curve.Title : localName;
        }

        public static string GetLocalizedTestConfigTitle(this MT_Data_TestConfig config)
        {
            var localName = Client.Language.LanguageCommon.GetValue(config.TitleLocalKey, "Error Language!");
            return string.IsNullOrEmpty(localName) ? config.Title : localName;
        }

        public static string GetLocalizedTestActionTitle(this MT_Data_TestAction action)
        {
            // Only this method checks the key first. An empty or null TitleLocalKey returns Title
            // without any lookup.
            if (string.IsNullOrEmpty(action.TitleLocalKey))
            {
                return action.Title;
            }
            var localName = Client.Language.LanguageCommon.GetValue(action.TitleLocalKey, "Error Language!");
            return string.IsNullOrEmpty(localName) ? action.Title : localName;
        }

        public static string GetLocalizedTestActionDesc(this MT_Data_TestAction action)
        {
            var localName = Client.Language.LanguageCommon.GetValue(action.DescLocalKey, "Error Language!");
            return string.IsNullOrEmpty(localName) ? action.Desc : localName;
        }

        public static string GetLocalizedTestGaugeTitle(this MT_Data_TestGaugeIndex action)
        {
            var localName = Client.Language.LanguageCommon.GetValue(action.TitleLocalKey, "Error Language!");
            return string.IsNullOrEmpty(localName) ? action.Title : localName;
        }

        public static string GetLocalizedTestGaugeLeftName(this MT_Data_TestGaugeIndex action)
        {
            // The gauge name and train config lookups pass string.Empty as the default. An empty
            // lookup result, however it arises, therefore returns the raw field.
            var localName = Client.Language.LanguageCommon.GetValue(action.ChangeLeftNameLocalKey, string.Empty);
            return string.IsNullOrEmpty(localName) ? action.ChangeLeftName : localName;
        }

        public static string GetLocalizedTestGaugeCenterName(this MT_Data_TestGaugeIndex action)
        {
            var localName = Client.Language.LanguageCommon.GetValue(action.CenterNameLocalKey, string.Empty);
            return string.IsNullOrEmpty(localName) ? action.CenterName : localName;
        }

        public static string GetLocalizedTestGaugeRightName(this MT_Data_TestGaugeIndex action)
        {
            var localName = Client.Language.LanguageCommon.GetValue(action.ChangeRightNameLocalKey, string.Empty);
            return string.IsNullOrEmpty(localName) ? action.ChangeRightName : localName;
        }

        public static string GetLocalizedTrainConfigName(this MT_Data_TrainConfig action)
        {
            var localName = Client.Language.LanguageCommon.GetValue(action.NameLocalKey, string.Empty);
            return string.IsNullOrEmpty(localName) ? action.Name : localName;
        }
    }
}
