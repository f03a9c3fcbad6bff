using UnityEngine;

//base class holding the shared validation limits and text ids for the social screens
public class SocialScreenHandler : CalletorBehaviour
{
    /// <summary>
    /// Limits are inclusive character counts: user names may be 1 to 15 characters and passwords 8
    /// to 20.
    /// </summary>
    protected GameObject mResetPasswordFields;
    protected GameObject mResetEmailFields;

    //validation messages
    protected readonly int sUserNameMaxCharacterLenght = 15;
    protected readonly int sUserNameMinCharacterLenght = 1;
    protected readonly int sPasswordMaxCharacterLenght = 20;
    protected readonly int sPasswordMinCharacterLenght = 8;

    /// <summary>
    /// Each value is a text id for TextManager.RequestText and must match an Id in the text file
    /// exactly, case included.
    /// </summary>
    protected readonly string mWEB_ERROR_HTTP = "WEB_ERROR_HTTP";
    protected readonly string mWEB_ERROR_USER_NAME_EXISTS = "WEB_ERROR_USER_NAME_EXISTS";
    protected readonly string mWEB_ERROR_USER_ALREADY_EXISTS = "WEB_ERROR_USER_ALREADY_EXISTS";
    protected readonly string mWEB_ERROR_OLD_PASSWORD_DOESNT_MATCH = "WEB_ERROR_OLD_PASSWORD_DOESNT_MATCH";
    

    protected readonly string mLOGIN_CAN_NOT_CONNECT = "LOGIN_CAN_NOT_CONNECT";
    protected readonly string mLOGIN_CAN_NOT_RESET_PASSWORD = "LOGIN_CAN_NOT_RESET_PASSWORD";
    protected readonly string mLOGIN_RESET_PASSWORD_SUCCESSFULLY = "LOGIN_RESET_PASSWORD_SUCCESSFULLY";
    
    protected readonly string mLOGIN_USER_PAIR_NOT_FOUND = "LOGIN_USER_PAIR_NOT_FOUND";
    protected readonly string mLOGIN_ACCOUNT_CREATED_SUCCESSFULLY = "LOGIN_ACCOUNT_CREATED_SUCCESSFULLY";

    protected readonly string mLOGIN_HAS_MORE_CHARACTERS = "LOGIN_HAS_MORE_CHARACTERS";
    //"Password has more characters than allowed"
    protected readonly string mLOGIN_HAS_LESS_CHARACTERS = "LOGIN_HAS_LESS_CHARACTERS";
    //"Password has less characters than required"
    protected readonly string mWEB_ERROR_USER_IS_NOT_ACCEPTABLE = "WEB_ERROR_USER_IS_NOT_ACCEPTABLE";
    //"Given username contains invalid characters or is a bad word"
    protected readonly string mWEB_EMAIL_ADRESS_IS_INVALID = "WEB_EMAIL_ADRESS_IS_INVALID";
    //"Given email id is not in proper format"
    protected readonly string mLOGIN_MUST_ENTER_USER_NAME = "LOGIN_MUST_ENTER_USER_NAME";
    protected readonly string mLOGIN_MUST_ENTER_EMAIL = "LOGIN_MUST_ENTER_EMAIL";
    protected readonly string mLOGIN_MUST_ENTER_PASSWORD = "LOGIN_MUST_ENTER_PASSWORD";
    protected readonly string mWEB_ERROR_CONNECT_TO_INTERNET = "WEB_ERROR_CONNECT_TO_INTERNET";
    protected readonly string mLOGIN_PASSWORD_HAS_LESS_CHARACTERS = "LOGIN_PASSWORD_HAS_LESS_CHARACTERS";
    protected readonly string mLOGIN_PASSWORD_HAS_MORE_CHARACTERS = "LOGIN_PASSWORD_HAS_MORE_CHARACTERS";

    protected readonly string mPROFILE_PASSWORD_UPDATED = "PROFILE_PASSWORD_UPDATED";
    protected readonly string mLOGIN_USER_NOT_VALID = "LOGIN_USER_NOT_VALID";//"Sorry, this user account is no longer valid.";
    protected readonly string mWEB_ERROR_PASSWORD_DOESNT_MATCH = "WEB_ERROR_PASSWORD_DOESNT_MATCH";

    protected readonly string mPROFILE_EMAIL_UPDATED = "PROFILE_EMAIL_UPDATED"; // Email has been updated

    //we'll just store these to be used later
    protected string mPasswordInput = string.Empty;
    protected string mEmailInput = string.Empty;
    protected string mUserNameInput = string.Empty;
}
