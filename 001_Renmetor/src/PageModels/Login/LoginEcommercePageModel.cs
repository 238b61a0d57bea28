/*
 * Page model for a login screen that exposes bindable Command properties, where each setter raises
 * a change notification only when a different instance is assigned. The constructor assigns every
 * command to its handler, so all bindings see non-null commands once the instance exists. Init,
 * the FreshMvvm entry point, runs the base setup and then sets four feature flags from
 * configuration lookups. It then fills the logo and the header title.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using FreshMvvm;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Xamarin.Forms;

namespace Renmetor.PageModels.Login
{
                public partial class LoginEcommercePageModel : BasePageModel
                {
                    #region bool
                    bool demo;
                    bool conex;

                    #endregion
                    #region Command
                    /// <summary>
                    /// The Equals check means reassigning the same Command instance raises no
                    /// PropertyChanged. The same guard-then-notify pattern is repeated by every
                    /// command property below.
                    /// </summary>
                    public Command LoginCommand
            {
                get { return loginCommand;}
                set
                {
                    if (Equals(loginCommand, value))
                        return;
                    loginCommand = value;
                    RaisePropertyChanged(nameof(LoginCommand));
                }
            }
        Command loginCommand;
                    public Command CreateUserCommand
            {
                get { return createUserCommand;}
                set
                {
                    if (Equals(createUserCommand, value))
                        return;
                    createUserCommand = value;
                    RaisePropertyChanged(nameof(CreateUserCommand));
                }
            }
        Command createUserCommand;
                    public Command GuestCommand
            {
                get { return guestCommand;}
                set
                {
                    if (Equals(guestCommand, value))
                        return;
                    guestCommand = value;
                    RaisePropertyChanged(nameof(GuestCommand));
                }
            }
        Command guestCommand;
                    public Command RecoveryCommand
            {
                get { return recoveryCommand;}
                set
                {
                    if (Equals(recoveryCommand, value))
                        return;
                    recoveryCommand = value;
                    RaisePropertyChanged(nameof(RecoveryCommand));
                }
            }
        Command recoveryCommand;
                    public Command LoginActionCommand
            {
                get { return loginActionCommand;}
                set
                {
                    if (Equals(loginActionCommand, value))
                        return;
                    loginActionCommand = value;
                    RaisePropertyChanged(nameof(LoginActionCommand));
                }
            }
        Command loginActionCommand;
                    public Command LoginProviderCommand
            {
                get { return loginProviderCommand;}
                set
                {
                    if (Equals(loginProviderCommand, value))
                        return;
                    loginProviderCommand = value;
                    RaisePropertyChanged(nameof(LoginProviderCommand));
                }
            }
        Command loginProviderCommand;
                    public Command ShowPasswordCommand
            {
                get {
            return showPasswordCommand;
                }
                set {
                    if (Equals (showPasswordCommand, value))
                        return;
                    showPasswordCommand = value;
                    RaisePropertyChanged (nameof (ShowPasswordCommand));
                }
            }

            Command showPasswordCommand;
                #endregion
            /// <summary>
            /// These field initialisers run before the constructor body, so user and fill already
            /// exist when the commands are wired.
            /// </summary>
            Renmetor.Modelo.userLogin user=new userLogin ();
            FillObject fill = new FillObject ();

            #region Buttons config
        #endregion
        public LoginEcommercePageModel()
        {
                    // Toggles isPass and keeps iconPass in step with it. When isPass turns false
                    // the icon becomes "HidePass", and when it turns true the icon becomes
                    // "ShowPass", so the two values never disagree after a tap.
                    ShowPasswordCommand = new Command (() => {                                             
                            
                            if (isPass){                                                    
                                isPass = false;                                                
                                iconPass = "HidePass";
                            } else {                                                 
                                isPass = true;                                                
                                iconPass = "ShowPass";
                            }                                            
                            });

            // Each of these commands has no CanExecute predicate, so bound controls stay enabled
            // at all times.
            LoginCommand = new Command(LoginEmailAddressCommand);
            CreateUserCommand = new Command(RegisterCommand);
            GuestCommand = new Command(ValidateUser);
            // Command<string> passes the bound CommandParameter to Init typed as a string, so a
            // non-string parameter fails the command's type check instead of reaching Init.
            LoginActionCommand = new Command<string>(Init);
            // Calls the completion handler directly, passing this page model as the sender and
            // null as the event arguments.
            LoginProviderCommand = new Command(() => Singleton_GetAccountsCompleted(this, null));
            RecoveryCommand = new Command(RecoveryAccount);
        }
        bool isBusiness;

        bool isB2B;
        #region init
        public override void Init (object initData)
        {

            // Base initialisation runs before any of the flags or images below are set.
            base.Init (initData);
            // Each flag comes from validate.IsShowElement queried against db with its own
            // configuration code. The results set IsGuestConfig, IsSocialConfig,
            // IsActiveCreateUser and IsActiveChangePassword in turn.
            IsGuestConfig = validate.IsShowElement (db, "SM122");
            IsSocialConfig = validate.IsShowElement (db, "SM133");
            IsActiveCreateUser = validate.IsShowElement (db, "SM139");
            IsActiveChangePassword = validate.IsShowElement (db, "SM141");
            // LogoSplash and TitleHeader are recomputed on every Init call, so reinitialising the
            // page model refreshes both values.
            LogoSplash = FillImage ();
            TitleHeader = FillTitle ();
        }
        #endregion
        /// <summary>
        /// This is a plain public field, so unlike the properties above it raises no change
        /// notification when it is set.
        /// </summary>
        public int isLogin;
    }
}
