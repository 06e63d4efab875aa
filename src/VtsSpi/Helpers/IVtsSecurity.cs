/*
 * Declares logon and logoff with separate out flags for an invalid account or password, queries of
 * the current user and group, and privilege checks on a folder for the current user or for given
 * credentials.
 */
namespace VtsSpi
{
    #region Interface IVtsSecurity
    public interface IVtsSecurity
    {
        bool LogonUser(string strAccount, string strPassword, out bool bAccountInvalid, out bool bPasswordInvalid);
        bool LogoffUser();
        string CurrentUser();
        string CurrentUserGroup();
        bool IsPrivilegeGranted(VtsPrivilegeType privilegeType, VtsAccessRights accessRights, VtsFolder folder);
        bool IsPrivilegeGrantedForUser(VtsPrivilegeType nPrivilege, VtsAccessRights nAccess, VtsFolder spFolder, string bstrUserID, string bstrPassword);
    }
    #endregion
}
