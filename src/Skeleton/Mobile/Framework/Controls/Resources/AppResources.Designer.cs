namespace Skeleton.Mobile.Framework.Controls.Resources {
    

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Skeleton.Mobile.Framework.Controls.Resources.AppResources", global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(AppResources)).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AboutApp_SendError {
            get {
                return ResourceManager.GetString("AboutApp_SendError", resourceCulture);
            }
        }
        
        internal static string AboutApp_Title {
            get {
                return ResourceManager.GetString("AboutApp_Title", resourceCulture);
            }
        }
        
        internal static string AboutApp_Version {
            get {
                return ResourceManager.GetString("AboutApp_Version", resourceCulture);
            }
        }
        
        internal static string Assistant_AuthenticationChangePasswoordMessage {
            get {
                return ResourceManager.GetString("Assistant_AuthenticationChangePasswoordMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_AuthenticationChangePasswoordTitle {
            get {
                return ResourceManager.GetString("Assistant_AuthenticationChangePasswoordTitle", resourceCulture);
            }
        }
        
        internal static string Assistant_AuthenticationErrorMessage {
            get {
                return ResourceManager.GetString("Assistant_AuthenticationErrorMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_AuthenticationErrorTitle {
            get {
                return ResourceManager.GetString("Assistant_AuthenticationErrorTitle", resourceCulture);
            }
        }
        
        internal static string Assistant_BadLoginErrorMessage {
            get {
                return ResourceManager.GetString("Assistant_BadLoginErrorMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_BadLoginInfoTitle {
            get {
                return ResourceManager.GetString("Assistant_BadLoginInfoTitle", resourceCulture);
            }
        }
        
        internal static string Assistant_BluetoothErrorMessage {
            get {
                return ResourceManager.GetString("Assistant_BluetoothErrorMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_BluetoothErrorTitle {
            get {
                return ResourceManager.GetString("Assistant_BluetoothErrorTitle", resourceCulture);
            }
        }
        
        internal static string Assistant_DatabaseErrorMessage {
            get {
                return ResourceManager.GetString("Assistant_DatabaseErrorMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_NetworkErrorMessage {
            get {
                return ResourceManager.GetString("Assistant_NetworkErrorMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_NetworkNotAvailableMessage {
            get {
                return ResourceManager.GetString("Assistant_NetworkNotAvailableMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_NetworkNotAvailableTitle {
            get {
                return ResourceManager.GetString("Assistant_NetworkNotAvailableTitle", resourceCulture);
            }
        }
        
        internal static string Assistant_UnknownErrorMessage {
            get {
                return ResourceManager.GetString("Assistant_UnknownErrorMessage", resourceCulture);
            }
        }
        
        internal static string Assistant_ValidationErrorTitle {
            get {
                return ResourceManager.GetString("Assistant_ValidationErrorTitle", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Cancel {
            get {
                return ResourceManager.GetString("ErrorReport_Cancel", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Database {
            get {
                return ResourceManager.GetString("ErrorReport_Database", resourceCulture);
            }
        }
        
        internal static string ErrorReport_DescriptionTitle {
            get {
                return ResourceManager.GetString("ErrorReport_DescriptionTitle", resourceCulture);
            }
        }
        
        internal static string ErrorReport_EmailTitle {
            get {
                return ResourceManager.GetString("ErrorReport_EmailTitle", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Log {
            get {
                return ResourceManager.GetString("ErrorReport_Log", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Send {
            get {
                return ResourceManager.GetString("ErrorReport_Send", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Sending {
            get {
                return ResourceManager.GetString("ErrorReport_Sending", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Succeeded {
            get {
                return ResourceManager.GetString("ErrorReport_Succeeded", resourceCulture);
            }
        }
        
        internal static string ErrorReport_Title {
            get {
                return ResourceManager.GetString("ErrorReport_Title", resourceCulture);
            }
        }
        
        internal static string Login_AccountIsBlocked {
            get {
                return ResourceManager.GetString("Login_AccountIsBlocked", resourceCulture);
            }
        }
        
        internal static string Login_InvalidUserName {
            get {
                return ResourceManager.GetString("Login_InvalidUserName", resourceCulture);
            }
        }
        
        internal static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        internal static string SendErrorDialog_DontSend {
            get {
                return ResourceManager.GetString("SendErrorDialog_DontSend", resourceCulture);
            }
        }
        
        internal static string SendErrorDialog_Message {
            get {
                return ResourceManager.GetString("SendErrorDialog_Message", resourceCulture);
            }
        }
        
        internal static string SendErrorDialog_Send {
            get {
                return ResourceManager.GetString("SendErrorDialog_Send", resourceCulture);
            }
        }
        
        internal static string SendErrorDialog_Title {
            get {
                return ResourceManager.GetString("SendErrorDialog_Title", resourceCulture);
            }
        }
        
        internal static string User_AlreadyExists {
            get {
                return ResourceManager.GetString("User_AlreadyExists", resourceCulture);
            }
        }
        
        internal static string User_PasswordIsShort {
            get {
                return ResourceManager.GetString("User_PasswordIsShort", resourceCulture);
            }
        }
        
        internal static string User_UsernameSameAsPassword {
            get {
                return ResourceManager.GetString("User_UsernameSameAsPassword", resourceCulture);
            }
        }
        
        internal static string User_WrongEmailPattern {
            get {
                return ResourceManager.GetString("User_WrongEmailPattern", resourceCulture);
            }
        }
    }
}
