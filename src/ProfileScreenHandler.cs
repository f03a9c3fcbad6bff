/*
 * Handles the profile screen's e-mail and password change forms, using the inputs, text keys and
 * length limits shared through SocialScreenHandler. Setter methods store typed values and clear
 * old validation messages. ChangeEmail and ChangePassword check these values locally and write any
 * problem into AccountMenu; only then do they start the request through AuthenticationManager.
 * Each request first subscribes a success and a failure handler, and whichever fires removes both,
 * so each attempt is handled once. OnEnable shows or hides the forms depending on how the player
 * logged in.
 */
using UnityEngine;

public class ProfileScreenHandler : SocialScreenHandler
{
    private AccountMenu mAccountMenu;

    private string mOldPassword = string.Empty; 
    private string mNewPassword = string.Empty;
    
    protected override void Awake()
    {
        base.Awake();
        // AccountMenu is found by name and the two form groups by child name, so all three must
        // exist when Awake runs.
        mAccountMenu = GameObject.Find("AccountMenu").GetComponent<AccountMenu>();
        mResetPasswordFields = transform.FindChild("Password").gameObject;
        mResetEmailFields = transform.FindChild("ChangeEmail").gameObject;
    }
    
    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
    
    private void OnEnable()
    {
        // Runs on each enable, so the forms follow the current login type whenever the screen is
        // reopened.
        ShowPasswordMenuOnCalletorOnly();
    }

    /// <summary>
    /// Returns true once the request is sent, not when it succeeds; the outcome arrives through the
    /// two handlers. The checks run in the order empty password, empty e-mail, password length, and
    /// stop at the first failure, so only one message shows.
    /// </summary>
    public bool ChangeEmail()
    {
        if (mPasswordInput == string.Empty)
        {
            mAccountMenu.SetValidationText(UIField.FieldType.Password, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_PASSWORD));
            return false;
        }
        if (mEmailInput == string.Empty)
        {
            mAccountMenu.SetValidationText(UIField.FieldType.ChangeEmail, TextManager.Get.RequestText(mWEB_EMAIL_ADRESS_IS_INVALID));
            return false;
        }

        if (!ValidatePassword(UIField.FieldType.Password, mPasswordInput))
        {
            return false;
        }
        
        // The handlers are attached before the call, so a result raised during ChangeEmail is
        // still caught.
        AuthenticationManager.Get.ChangeEmailSucceeded += HandleAuthenticationManagerGetChangeEmailSucceeded;
        AuthenticationManager.Get.EmailChangeFailed += HandleAuthenticationManagerGetEmailChangeFailed;
        AuthenticationManager.Get.ChangeEmail(mEmailInput, mPasswordInput);
        return true;
    }

    void HandleAuthenticationManagerGetEmailChangeFailed(object sender, EventArgsWebError e)
    {
        AuthenticationManager.Get.ChangeEmailSucceeded -= HandleAuthenticationManagerGetChangeEmailSucceeded;
        AuthenticationManager.Get.EmailChangeFailed -= HandleAuthenticationManagerGetEmailChangeFailed;
        // Connection and wrong-password errors open a centred 600 by 180 message box, an invalid
        // address goes to the inline field text, and any other error is dropped without a message.
        switch(e.ErrorId)
        {
            case WebError.Http:
                MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_CONNECT_TO_INTERNET), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;
            case WebError.PasswordNotMatch:
                MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_PASSWORD_DOESNT_MATCH), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;
            case WebError.EmailAdressIsInvalid:
                mAccountMenu.SetValidationText(UIField.FieldType.ChangeEmail, TextManager.Get.RequestText(mWEB_EMAIL_ADRESS_IS_INVALID));
                break;
            default:
                break;
                
        }
    }

    void HandleAuthenticationManagerGetChangeEmailSucceeded(object sender, EventArgsMessage e)
    {
        AuthenticationManager.Get.ChangeEmailSucceeded -= HandleAuthenticationManagerGetChangeEmailSucceeded;
        AuthenticationManager.Get.EmailChangeFailed -= HandleAuthenticationManagerGetEmailChangeFailed;
        MessageBox.Show(TextManager.Get.RequestText(mPROFILE_EMAIL_UPDATED), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
    }
    
    public bool ChangePassword()
    {
        // Both fields are checked for emptiness before either length, so an empty new password is
        // reported before a too-long old one.
        if (mOldPassword == string.Empty)
        {
            mAccountMenu.SetValidationText(UIField.FieldType.OldPassword, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_PASSWORD));
            return false;
        }
        if (mNewPassword == string.Empty)
        {
            mAccountMenu.SetValidationText(UIField.FieldType.NewPassword, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_PASSWORD));
            return false;
        }
        if (!ValidatePassword(UIField.FieldType.OldPassword, mOldPassword))
        {
            return false;
        }
        if (!ValidatePassword(UIField.FieldType.NewPassword, mNewPassword))
        {
            return false;
        }
        
        AuthenticationManager.Get.ChangePasswordSucceeded += HandleAuthenticationManagerGetChangePasswordSucceeded;
        AuthenticationManager.Get.PasswordChangeFailed += HandleAuthenticationManagerGetPasswordChangeFailed;
        AuthenticationManager.Get.ChangePassword(mOldPassword, mNewPassword);
        return true;
    }
    
    void HandleAuthenticationManagerGetPasswordChangeFailed(object sender, EventArgsWebError e)
    {
        AuthenticationManager.Get.ChangePasswordSucceeded -= HandleAuthenticationManagerGetChangePasswordSucceeded;
        AuthenticationManager.Get.PasswordChangeFailed -= HandleAuthenticationManagerGetPasswordChangeFailed;
        // Unlike the e-mail flow there is no inline case; only a connection error and an
        // old-password mismatch are reported.
        switch(e.ErrorId)
        {
            case WebError.Http:
                MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_CONNECT_TO_INTERNET), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;
            case WebError.PasswordNotMatch:
                MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_OLD_PASSWORD_DOESNT_MATCH), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;
            default:
                break;
                
        }
    }
    
    void HandleAuthenticationManagerGetChangePasswordSucceeded(object sender, System.EventArgs e)
    {
        MessageBox.Show(TextManager.Get.RequestText(mPROFILE_PASSWORD_UPDATED), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
        AuthenticationManager.Get.ChangePasswordSucceeded -= HandleAuthenticationManagerGetChangePasswordSucceeded;
        AuthenticationManager.Get.PasswordChangeFailed -= HandleAuthenticationManagerGetPasswordChangeFailed;
    }
    
    public void ClearValidationText()
    {
        mAccountMenu.ClearValidationText();
    }
    
    bool ValidatePassword(UIField.FieldType fieldType, string inputString)
    {
        // The maximum is checked before the minimum; the message text is a format string whose
        // placeholder receives the limit.
        if (inputString.Length > sPasswordMaxCharacterLenght)
        {
            mAccountMenu.SetValidationText(fieldType, string.Format(TextManager.Get.RequestText(mLOGIN_PASSWORD_HAS_MORE_CHARACTERS), sPasswordMaxCharacterLenght));
            return false;
        }
        if (inputString.Length < sPasswordMinCharacterLenght)
        {
            mAccountMenu.SetValidationText(fieldType, string.Format(TextManager.Get.RequestText(mLOGIN_PASSWORD_HAS_LESS_CHARACTERS), sPasswordMinCharacterLenght));
            return false;
        }
        
        return true;
    }

    protected void SetOldPassword(string oldPassword)
    {
        // Any edit clears all validation text, so stale errors disappear as soon as the player
        // types again.
        ClearValidationText();
        mOldPassword = oldPassword;
    }
    
    void SetNewPassword(string newPassword)
    {
        ClearValidationText();
        mNewPassword = newPassword;
    }
    
    void SetPassword(string password)
    {
        ClearValidationText();
        mPasswordInput = password;
    }
    
    void SetEmail(string email)
    {
        ClearValidationText();
        mEmailInput = email;
    }
    
    /// <summary>
    /// LoginType.None leaves the fields as they were. Any other type shows the password and e-mail
    /// fields only for Calletor logins.
    /// </summary>
    void ShowPasswordMenuOnCalletorOnly()
    {
        LoginType loginType = AuthenticationManager.Get.GetLoginType();
        
        if (loginType == LoginType.NotSet)
        {
            return;
        }
            
        if (loginType != LoginType.Calletor)
        {
            mResetPasswordFields.SetActive(false);
            mResetEmailFields.SetActive(false);
        }
        else
        {
            mResetPasswordFields.SetActive(true);
            mResetEmailFields.SetActive(true);
        }
    }
}
