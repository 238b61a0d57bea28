/*
 * Reports whether location and storage permissions are currently granted, using the Permissions
 * plugin's status check. Each method only reads the status and never prompts the user.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Renmetor.Helpers
{
    public class ValidationsSync
    {
        public async Task<bool> ValidateGPS()
        {
            return await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) == PermissionStatus.Granted;
        }

        public async Task<bool> ValidateStorage()
        {
            return await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) == PermissionStatus.Granted;
        }
    }
}
