/*
 * Adds the running executable to the current Windows Firewall profile's authorized applications
 * through the firewall COM objects, or re-enables an existing entry for the same path. Any failure
 * in these steps is caught and only written to the console.
 */
using System;
using System.Diagnostics;
using System.IO;
using NetFwTypeLib;

namespace 上位机控制程序1.MyTool
{
    /// <summary>
    /// Windows 防火墙:把本程序加入允许的程序列表,使设备的UDP回复能进来
    /// 使用 Windows 防火墙 COM 对象(HNetCfg.FwMgr),未注册或无权限时不做处理
    /// </summary>
    public static class FireWallHelp
    {
        private const string FwMgrProgID = "HNetCfg.FwMgr";
        private const string FwAppProgID = "HNetCfg.FwAuthorizedApplication";

        /// <summary>
        /// 允许本程序通过防火墙
        /// </summary>
        public static void AllowAppUseFirewall()
        {
            try
            {
                // Passing false makes an unregistered ProgID return null instead of throwing.
                Type tMgr = Type.GetTypeFromProgID(FwMgrProgID, false);
                if (tMgr == null)
                    return;//系统中没有防火墙COM对象
                INetFwMgr fwMgr = (INetFwMgr)Activator.CreateInstance(tMgr);
                string appPath = Process.GetCurrentProcess().MainModule.FileName;

                INetFwAuthorizedApplications apps = fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications;
                //已存在
                foreach (INetFwAuthorizedApplication item in apps)
                {
                    // Matches entries by full path, ignoring case; an existing entry is only
                    // enabled, never added a second time.
                    if (appPath.Equals(item.ProcessImageFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!item.Enabled)
                            item.Enabled = true;
                        return;
                    }
                }

                Type tApp = Type.GetTypeFromProgID(FwAppProgID, false);
                if (tApp == null)
                    return;
                INetFwAuthorizedApplication app = (INetFwAuthorizedApplication)Activator.CreateInstance(tApp);
                // The entry's name is the executable's file name without its extension, so App.exe
                // gives App.
                app.Name = Path.GetFileNameWithoutExtension(appPath);
                app.ProcessImageFileName = appPath;
                app.Enabled = true;
                apps.Add(app);
            }
            catch (Exception ex)
            {
                //没有管理员权限或者防火墙服务未运行
                Console.WriteLine("FireWallHelp: " + ex.Message);
            }
        }
    }
}
