/*
 * Updates the application from a network share. ConnectToSharedFolder opens the share with the
 * Windows net use command and retries up to 20 times. UpdateApplication looks on the share for the
 * executable named by the APPName resource and copies it into a NewRelease folder. It then moves
 * the current executable into OldRelease, copies the new one into its place, and, if the user
 * confirms, starts it and closes the main window. NewRelease and OldRelease are under the current
 * working directory, while the replaced executable is in the running program's folder.
 */
using Microsoft.Win32;
using System;
using System.IO;
using 上位机控制程序1.Variable;
using 上位机控制程序1.MyTool;
using System.Windows;
using System.IO.Ports;
using System.Management;
using System.Windows.Controls;
using System.Windows.Forms;
using 上位机控制程序1.MyControls;
using System.Speech.Synthesis;
using 上位机控制程序1.Mypages;
using 上位机控制程序1.MyWindows;
using 上位机控制程序1.MyControls1;
using System.Diagnostics;
using 上位机控制程序1.MyWindows1;

namespace 上位机控制程序1.MyTool
{
    #region //供应商工具
    class SharedFolderTool
    {
        private static string downloadPath =  "\\\\fileserver.example\\下载路径\\PCSoftware";
        private static string newFolderName = "\\NewRelease";
        private static string oldFolderName = "\\OldRelease";
        private static string TipFileName = "tip.txt";

        public static bool ConnectToSharedFolder()
        {
            try
            {
                // Up to 20 attempts are made; a thrown exception counts as a failed attempt, and
                // the loop stops at the first success.
                bool result = false;int i = 0;
                do
                {
                    try { result = connectState(downloadPath, "", ""); }
                    catch (Exception) { result = false; }
                    i++;
                }while(i< 20 && !result);
                if (!result)
                {
                    System.Console.WriteLine("连接远程电脑" + downloadPath + "失败，请检查名称是否正确"); //请检查名称是否正确  
                }
                else
                {
                    System.Console.WriteLine("连接成功");
                }
                return result;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(" 出现异常 " + e.Message);
                return false;
            }
        }
        private static bool connectState(string path, string userName, string passWord)
        {
            bool Flag = false;
            string strCmd = string.Empty;
            Process proc = new Process();
            try
            {
                proc.StartInfo.FileName = "cmd.exe";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardInput = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
                // With no user name or password, net use gets only the path, so it connects with
                // the current Windows credentials; otherwise the password and /user: are appended.
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(passWord))
                {
                    strCmd = "net use " + path + " ";
                }
                else
                {
                    strCmd = "net use " + path + " " + passWord + " " + "/user:" + userName;
                }
                // The command is fed through standard input to a hidden cmd shell; the exit that
                // follows ends the shell once net use returns.
                proc.StandardInput.WriteLine(strCmd);
                proc.StandardInput.WriteLine("exit");
                // Waits in one-second slices until the shell has exited, with no overall limit.
                while (!proc.HasExited)
                {
                    proc.WaitForExit(1000);
                }
                string errormsg = proc.StandardError.ReadToEnd();
                proc.StandardError.Close();
                // Success is judged only by stderr: empty means connected, and any text becomes
                // the exception message, which the caller counts as a failed attempt.
                if (string.IsNullOrEmpty(errormsg))
                {
                    Flag = true;
                }
                else
                {
                    throw new Exception(errormsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                proc.Close();
                proc.Dispose();
            }
            return Flag;
        }
        public static bool downloadFile(string AppName)
        {
            DirectoryInfo folderForCopy = new DirectoryInfo(downloadPath);
            if (!folderForCopy.Exists) return false;
            foreach (FileInfo f in folderForCopy.GetFiles())
            {
                System.Console.WriteLine("---" + f.Name);
                // Only files directly in the share folder are checked, by name and ignoring case;
                // the first match is copied and the method returns true.
                if (string.Equals(f.Name, AppName, StringComparison.OrdinalIgnoreCase))
                {
                    FileStream fs;
                    fs = f.OpenRead();
                    string newFolderPath = Environment.CurrentDirectory + newFolderName; 
                    if (!Directory.Exists(newFolderPath))
                    {
                        Directory.CreateDirectory(newFolderPath);
                    }
                    // FileMode.Create overwrites an earlier download of the same name.
                    FileStream fss = new FileStream(newFolderPath + "\\" + f.Name, FileMode.Create);

                    // The buffer is the size of the whole file, so the loop normally ends after
                    // one read and one write.
                    byte[] bt = new byte[fs.Length];
                    int i = 0;
                    while ((i = fs.Read(bt, 0, bt.Length)) > 0)
                    {
                        fss.Write(bt, 0, i);
                    }
                    fs.Flush();
                    fss.Flush();
                    fs.Close();
                    fss.Close();
                    return true;
                }
            }
            return false;
        }
        public static void moveNewFile2Path(string soureFileName, string AppName)
        {
            string oldFolderPath = Environment.CurrentDirectory + oldFolderName;
            //把旧程序，移动到旧版本文件夹
            if (!Directory.Exists(oldFolderPath))
            {
                Directory.CreateDirectory(oldFolderPath);
            }
            // Any older backup is deleted first because File.Move will not overwrite; if the
            // delete fails, the user is told to restart and nothing is moved or copied.
            if (File.Exists(oldFolderPath + "\\" + AppName))
            {
                try{ File.Delete(oldFolderPath + "\\" + AppName); }
                catch { MainWindow.TipMessage(0,"请重新启动"); return; }
            }
            File.Move(soureFileName, oldFolderPath + "\\" + AppName );
            //把版本更新至旧版本
            string newFolderPath = Environment.CurrentDirectory + newFolderName;
            //把新下载的文件替换
            if (!Directory.Exists(newFolderPath))
            {
                Directory.CreateDirectory(newFolderPath);
            }
            // Puts the downloaded copy at the path the old executable was just moved from;
            // NewRelease keeps its own copy.
            File.Copy(newFolderPath + "\\" + AppName, soureFileName,true);
        }
        public static void Restart(string soureFileName,MainWindow mw)
        {
            Process.Start(soureFileName);
            mw.Close();
        }
        public static void UpdateApplication(MainWindow mw)
        {
            string soureFileName = Process.GetCurrentProcess().MainModule.FileName;
            ResourceDictionary resource = System.Windows.Application.Current.Resources.MergedDictionaries[0];
            string AppName = (string)resource["APPName"] + ".exe";
            // The path to replace is rebuilt from the running module's folder plus APPName.exe, so
            // the file with the resource name is replaced even if the running file has another
            // name.
            soureFileName = Path.GetDirectoryName(soureFileName) + "\\"+ AppName;
            if (downloadFile(AppName))
            {
                SharedFolderTool.moveNewFile2Path(soureFileName, AppName);

                // The files are swapped whether or not the user agrees; only the restart depends
                // on the answer.
                if(MainWindow.Show_isokWindow("更新完成是否重启"))
                {
                    Restart(soureFileName,mw);
                }
            }
        }
    
    }
    #endregion
}
