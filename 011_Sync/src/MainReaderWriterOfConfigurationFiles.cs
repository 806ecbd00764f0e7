/*
 * Reads and writes appSettings entries in a configuration file chosen by path, using
 * ConfigurationManager's mapped-file support. Each operation retries up to 500 times, sleeping 10
 * ms and pumping Windows messages after a failure. Before each operation, the code makes sure a
 * marker setting exists. When the file is reported as having no root element, it restores the file
 * from a ".bak" copy next to it; Write can also delete it. Only WriteDictionary refreshes that
 * backup after a successful save. The NoFileorKey text serves both as the "nothing found" result
 * and as a path that means "no file".
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;

namespace Sync
{
    class MainReaderWriterofConfigurationFiles
    {
        /// <summary>
        /// Returns the key's value, or the NoFileorKey text when the file is absent, the key is
        /// missing or all retries fail. A path that contains the sentinel text is refused at once.
        /// </summary>
        public static string Read(string Configurationfilepath, string keyTobeRead)
        {
            if (Configurationfilepath.Contains(ConfigurationKey.NoFileorKey.ToString()))
            {
                return ConfigurationKey.NoFileorKey.ToString();
            }

            ExeConfigurationFileMap cfgfile = new ExeConfigurationFileMap();
            cfgfile.ExeConfigFilename = Configurationfilepath;
            Configuration config;
            string ReadValue;
            int Retrycnt = 0;

            while (true)
            {
                Retrycnt++;
                // With 500 attempts and a 10 ms sleep after each failure, the wait can reach about
                // 5 seconds plus the open times.
                if (Retrycnt > 500)
                {
                    TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Config file max retries reached... ");
                    return ConfigurationKey.NoFileorKey.ToString();
                }
                try
                {
                    config = ConfigurationManager.OpenMappedExeConfiguration(cfgfile, ConfigurationUserLevel.None);
                    //*** added for 'setting not found'
                    try
                    {
                        // The indexer returns null for a missing key, so reading
                        // ElementInformation throws and the catch below adds the marker instead.
                        // As a result, even a read can save the file.
                        if (!config.AppSettings.Settings["©"].ElementInformation.IsPresent)
                        {
                            config.AppSettings.Settings.Add("©", "©");
                            config.Save(ConfigurationSaveMode.Modified);
                            ConfigurationManager.RefreshSection("AppSettings");
                        }
                    }
                    catch (Exception)
                    {
                        config.AppSettings.Settings.Add("©", "©");
                        config.Save(ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("AppSettings");
                    }

                    // When the file does not exist, HasFile is false and the sentinel is returned
                    // immediately, without retrying.
                    if (config.HasFile && config.AppSettings.Settings[keyTobeRead] != null)
                    {
                        ReadValue = config.AppSettings.Settings[keyTobeRead].Value;
                        cfgfile = null;
                        config = null;
                        return ReadValue;
                    }
                    else
                    {
                        cfgfile = null;
                        config = null;
                        return ConfigurationKey.NoFileorKey.ToString();
                    }
                }
                catch (System.Configuration.ConfigurationErrorsException ex)
                {
                    // A corrupt file is recognised only by this text in the exception message.
                    // Other configuration errors just wait and retry.
                    if (ex.Message.Contains("Root element is missing"))
                    {
                        try
                        {
                            string backupfile = Configurationfilepath + ".bak";
                            int LoopCount = 0;
                            // A successful copy leaves the loop. After a failed copy LoopCount is
                            // 1, which is below 100, so the loop also exits, and the outer loop
                            // retries the open.
                            while (File.Exists(backupfile))
                            {
                                try
                                {
                                    File.Copy(backupfile, Configurationfilepath, true);
                                    break;
                                }
                                catch (Exception)
                                {
                                    LoopCount++;
                                    if (LoopCount >= 100)
                                        continue;
                                    break;
                                }
                            }
                            config = null;
                            Thread.Sleep(10);
                            System.Windows.Forms.Application.DoEvents();
                        }
                        catch (Exception)
                        {
                            config = null;
                            Thread.Sleep(10);
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    else
                    {
                        config = null;
                        Thread.Sleep(10);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                catch (Exception)
                {
                    config = null;
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Sets one key, creating it if it is absent. Like Read, it refuses a path that contains
        /// the sentinel text and gives up after 500 attempts.
        /// </summary>
        public static void Write(string Configurationfilepath,string KeyTobeModified,string ValueOftheKey)
        {
            if (Configurationfilepath.Contains(ConfigurationKey.NoFileorKey.ToString()))
            {
                return;
            }
            ExeConfigurationFileMap cfgfile = new ExeConfigurationFileMap();
            cfgfile.ExeConfigFilename = Configurationfilepath;
            Configuration config;
            int Retrycnt = 0;
            while (true)
            {
				try
				{
				    Retrycnt++;
                    // The counter is checked inside the try, so failed attempts and recovery
                    // passes all count toward the 500 limit.
                    if (Retrycnt <= 500)
                    {
                        config = ConfigurationManager.OpenMappedExeConfiguration(cfgfile, ConfigurationUserLevel.None);
                        //*** added for 'setting not found'
                        try
                        {
                            if (!config.AppSettings.Settings["©"].ElementInformation.IsPresent)
                            {
                                config.AppSettings.Settings.Add("©", "©");
                                config.Save(ConfigurationSaveMode.Modified);
                                ConfigurationManager.RefreshSection("AppSettings");
                            }
                        }
                        catch (Exception)
                        {
                            config.AppSettings.Settings.Add("©", "©");
                            config.Save(ConfigurationSaveMode.Modified);
                            ConfigurationManager.RefreshSection("AppSettings");
                        }

                        // Removing a key that is absent does nothing, so Remove followed by Add
                        // works both for new keys and for replacing values.
                        config.AppSettings.Settings.Remove(KeyTobeModified);
                        config.AppSettings.Settings.Add(KeyTobeModified, ValueOftheKey);
                        config.Save(ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("AppSettings");
                        cfgfile = null;
                        config = null;
                        return;
                    }
                    else
                    {
                        TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Config file max retries reached... ");
                        return;
                    }
                }
				catch (System.Configuration.ConfigurationErrorsException ex)
				{
					if (ex.Message.Contains("Root element is missing"))
					{
						try
						{
                            TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "### Exception Root element is missing during Write");
						    string backupfile = Configurationfilepath +".bak";
						    if (File.Exists(backupfile))
						    {
						        bool FileCopyDone = false;
						        // FileCopyDone ends up true if at least one of the 50 copy
						        // attempts succeeded.
						        for (int index = 0; index < 50; index++)
						        {
						            try
						            {
						                File.Copy(backupfile, Configurationfilepath, true);
						                FileCopyDone = true;
						            }
						            catch (Exception)
						            {
						            }
						        }
						        if (FileCopyDone)
						        {
						            config = null;
						            Thread.Sleep(10);
						        }
						        else
						        {
						            // When the backup could not be restored, the corrupt file is
						            // deleted. The next open then finds no file, and Save writes a
						            // new one holding only the marker and this key.
						            config = null;
                                    Thread.Sleep(10);
                                    Boolean FileDeleted = false;
									for (Int32 Cnt = 0; Cnt < 3; Cnt++)
									{
										File.Delete(Configurationfilepath);
										if (File.Exists(Configurationfilepath))
										{
											Thread.Sleep(10);
										}
										else
										{
											FileDeleted = true;
											break;
										}
									}
									// If the file survived all three delete attempts, the outer
									// loop simply tries again.
									if (!FileDeleted)
									{
										Thread.Sleep(10);
										System.Windows.Forms.Application.DoEvents();
										continue;
									}
						        }
						    }
						    else
						    {
						        // Without a backup, the corrupt file is deleted straight away,
						        // with the same three attempts.
						        config = null;
                                Thread.Sleep(10);
                                Boolean FileDeleted = false;
								for (Int32 Cnt = 0; Cnt < 3; Cnt++)
								{
									File.Delete(Configurationfilepath);
									if (File.Exists(Configurationfilepath))
									{
										Thread.Sleep(10);
									}
									else
									{
										FileDeleted = true;
										break;
									}
								}
								if (!FileDeleted)
								{
									Thread.Sleep(10);
									System.Windows.Forms.Application.DoEvents();
									continue;
								}
						    }
						}
						catch (Exception)
						{
						    config = null;
						    Thread.Sleep(10);
						    System.Windows.Forms.Application.DoEvents();
						}
					}
					else
					{
						config = null;
						Thread.Sleep(10);
						System.Windows.Forms.Application.DoEvents();
					}
				}
				catch (Exception)
				{
					config = null;
					Thread.Sleep(10);
					System.Windows.Forms.Application.DoEvents();
				}
            }
        }

        /// <summary>
        /// Writes every pair in ItemList with a single Save. It then replaces the ".bak" copy with
        /// the saved file, which Read and Write use for recovery.
        /// </summary>
        public void WriteDictionary(string Configurationfilepath, SortedDictionary<string,string> ItemList)
        {
            if (Configurationfilepath.Contains(ConfigurationKey.NoFileorKey.ToString()))
            {
                TraceWriter.Write(TraceWriter.TraceType.CRITICAL,"Configuration file path contained NOFILEORKEY, so exiting write dictionary");
                return;
            }
            ExeConfigurationFileMap cfgfile = new ExeConfigurationFileMap();
            cfgfile.ExeConfigFilename = Configurationfilepath;
            int Retrycnt = 0;
            while (true)
            {
                Retrycnt++;
                if (Retrycnt > 500)
                {
                    TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Config file max retries reached... ");
                    return;
                }
                try
                {
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(cfgfile, ConfigurationUserLevel.None);
                    // added for 'setting not found'
                    try
                    {
                        if (!config.AppSettings.Settings["©"].ElementInformation.IsPresent)
                        {
                            config.AppSettings.Settings.Add("©", "©");
                            config.Save(ConfigurationSaveMode.Modified);
                            ConfigurationManager.RefreshSection("AppSettings");
                        }
                    }
                    catch (Exception)
                    {
                        config.AppSettings.Settings.Add("©", "©");
                        config.Save(ConfigurationSaveMode.Modified);
                        ConfigurationManager.RefreshSection("AppSettings");
                    }
                    // A SortedDictionary enumerates its keys in sorted order. Each key is removed
                    // first, so both existing and new keys end up with the given value.
                    foreach (string Key in ItemList.Keys)
                    {
                        config.AppSettings.Settings.Remove(Key);
                        config.AppSettings.Settings.Add(Key, ItemList[Key]);
                    }
                    // All changes are written in one Save. Either every key is persisted or an
                    // exception sends the whole pass to the retry path.
                    config.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("AppSettings");
                    cfgfile = null;
                    config = null;
                    //* backup file delete
                    string backupfile = Configurationfilepath + ".bak";
                    int LoopCount = 0;
                    // Deletes the old backup before the new copy is made. After 100 failed
                    // attempts it logs the failure and continues anyway.
                    while (File.Exists(backupfile))
                    {
                        try
                        {
                            File.Delete(backupfile);
                            break;
                        }
                        catch (Exception ex)
                        {
                            LoopCount++;
                            if (LoopCount >= 100)
                            {
                                TraceWriter.Write(TraceWriter.TraceType.FAILURE,
                                               "###  Backup file deletion failed for  : " + System.IO.Path.GetFileName(Configurationfilepath)
                                               + " Loop: " + LoopCount + Environment.NewLine + "Exception: " + ex.Message
                                                   + Environment.NewLine + ex.StackTrace);
                                break;
                            }
                        }
                    }
                    //* backup file write

                    LoopCount = 0;
                    // Copies the freshly saved file to ".bak", with up to 100 attempts. If every
                    // copy fails after the old backup was deleted, no backup is left.
                    while (true)
                    {
                        try
                        {
                            File.Copy(Configurationfilepath, Configurationfilepath + ".bak", true);
                            break;
                        }
                        catch (Exception ex)
                        {
                            LoopCount++;
                            if (LoopCount >= 100)
                            {
                                TraceWriter.Write(TraceWriter.TraceType.FAILURE,
                                               "###Backup file write failed for : " + System.IO.Path.GetFileName(Configurationfilepath)
                                               + " Loop: " + LoopCount + Environment.NewLine + "Exception: " + ex.Message
                                                   + Environment.NewLine + ex.StackTrace);
                                break;
                            }
                        }
                    }
                    return;
                }
                catch (System.Configuration.ConfigurationErrorsException ex)
                {
                    if (ex.Message.Contains("Root element is missing"))
                    {
                        try
                        {
                            TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception Root element is missing during Write dictionary normal in " + System.IO.Path.GetFileName(Configurationfilepath));
                            string backupfile = Configurationfilepath + ".bak";
                            int LoopCount = 0;
                            // Here each failed restore copy is retried immediately until 100
                            // failures, then logged. After that, the outer loop re-opens the file.
                            while (File.Exists(backupfile))
                            {
                                try
                                {
                                    File.Copy(backupfile, Configurationfilepath, true);
                                    break;
                                }
                                catch (Exception e)
                                {
                                    LoopCount++;
                                    if (LoopCount >= 100)
                                    {
                                        TraceWriter.Write(TraceWriter.TraceType.FAILURE,
                                                       "### Backup file Retrieving failed during Copy  : " + System.IO.Path.GetFileName(Configurationfilepath)
                                                       + " Loop: " + LoopCount + Environment.NewLine + "Exception: " + e.Message
                                                           + Environment.NewLine + e.StackTrace);
                                        break;
                                    }
                                }
                            }
                            Thread.Sleep(10);
                            System.Windows.Forms.Application.DoEvents();
                        }
                        catch (Exception)
                        {
                            Thread.Sleep(10);
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
    }
}
