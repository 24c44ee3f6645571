// The program names the session settings as "AppDomainUtils.ConfigAppDomain" / "AppDomainUtils.ApplicationData" (and
// the serializer as "SerializationUtils.Serializer") from files that import only MilaTix.Utilities; a using directive
// does not bring in a nested namespace, so the names are given to the whole program here.
global using AppDomainUtils = MilaTix.Utilities.AppDomainUtils;
global using SerializationUtils = MilaTix.Utilities.SerializationUtils;
