// The program names the session settings as "AppDomainUtils.ConfigAppDomain" / "AppDomainUtils.ApplicationData" from
// files that import only MilaTix.Utilities; a using directive does not bring in a nested namespace, so the name is
// given to the whole program here.
global using AppDomainUtils = MilaTix.Utilities.AppDomainUtils;
