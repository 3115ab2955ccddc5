using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Utils.Logging
{
    public class NLogLogger : ILogger
    {
        /// <summary>
        /// Indicates how the SubFolderName property is used when determining the outputted log file's path.
        /// </summary>
        public enum LogOutputFolderOverride
        {
            UseAsSubfolder = 0,
            UseAsDirectoryOverride,
        }

        /// <summary>
        /// Maximum number of files to keep. 1 means keeping only main file; 2 = main + one archive. -1 means no file archiving will happen.
        /// </summary>
        public int MaxFileArchiveCount
        {
            get { return _maxArchiveCount; }
            set { _maxArchiveCount = value; }
        }

        private Logger _logger { get; set; }
        private LogOutputFolderOverride _subFolderOverrideMode;
        private string _subFolderName = "";
        private string _uniqueName = "";
        private int _maxArchiveCount = 1;

        private NLog.Targets.Target _fileTarget;
        private NLog.Targets.Target _consoleTarget;

        /// <summary>
        /// Static, so every instance shares one lock around changes to the global NLog
        /// configuration.
        /// </summary>
        static object _lock = new object();
        
        static readonly string DEFAULT_LAYOUT = "${longdate}|${level:uppercase=true}|${message} ${onexception:EXCEPTION OCCURRED\\:${exception:format=type,message,StackTrace:maxInnerExceptionLevel=5:innerFormat=ToString,StackTrace}}";
        
        private NLogLogger() { }

        /// <summary>
        /// Custom log name. Used to identify log sources and source types. Also used as the log file base name.
        /// </summary>
        /// <remarks>
        /// This whole mess is needed because you can't have more than one console and file output defined for the same logger using loggerName-independent settings.
        /// Because of this, we use the string uniqueName to know which logger to pass data to (needed for the case of an application using this class in multiple threads)
        /// and also we add a specific NLog setting to ensure each instance is logging to its own file.
        /// </remarks>
        public NLogLogger(string uniqueName)
        {
            _uniqueName = uniqueName;
            if(String.IsNullOrEmpty(uniqueName)) 
            {
                _logger = LogManager.GetCurrentClassLogger();
            }
            else
            {
                _logger = LogManager.GetLogger(uniqueName);
            }
            // The name is read back from the logger so the rules built below match what NLog uses,
            // including the class name chosen when uniqueName is null or empty.
            _uniqueName = _logger.Name;

            lock (_lock)
            {
                // Every instance gets a debugger target at Debug level, even before any console or
                // file output is enabled.
                AddTargetToConfiguration(TranslateLogLevel(LogLevel.Debug), CreateTargetForType(LogOutputType.Debug)); 
            }
        }

        /// <summary>
        /// Creates a new NLog wrapper.
        /// </summary>
        /// <param name="folderName">Subfolder for log files, or the root path, depending on value of folderOverride. By default, MyDocuments's BranoRen subfolder. </param>
        public NLogLogger(string folderName = "DalraLix", string filename = "dalralix", LogOutputFolderOverride folderOverride = LogOutputFolderOverride.UseAsSubfolder) : this(filename)
        {
            _subFolderOverrideMode = folderOverride;
            _subFolderName = folderName;

            try
            {
                // Any earlier archive named this way is removed on each construction; a missing
                // file or missing folder throws, and the empty catch lets construction go on.
                System.IO.File.Delete(System.IO.Path.Combine(Folder, string.Format("{0}(archive_previous).log", _uniqueName)));
            }
            catch { }

        }

        /// <summary>
        /// The actual path where output will go (the resulting folder, taking into account the settings set in constructor)
        /// </summary>
        public string Folder
        {
            get
            {
                if (_subFolderOverrideMode == LogOutputFolderOverride.UseAsDirectoryOverride)
                {
                    // In override mode the folder name is returned as is, so a relative value
                    // depends on the working directory.
                    return _subFolderName;
                }
                else
                {
                    // On Windows, with subfolder "DalraLix", this gives
                    // Documents\BranoRen\DalraLix\.
                    return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format(@"BranoRen\{0}\", _subFolderName));
                }
            }
        }

        /// <summary>
        /// Adds the target to the NLog configuration, under a rule for this logger's name and the given level.
        /// </summary>
        private void AddTargetToConfiguration(NLog.LogLevel level, NLog.Targets.Target target)
        {
            lock (_lock)
            {

                LoggingConfiguration currentConfig = LogManager.Configuration;
                if (currentConfig == null)
                {
                    currentConfig = new LoggingConfiguration();
                }

                // A target being re-added is first removed from every rule and every wrapper, so
                // one target sits under only one level at a time. Only the compound targets in a
                // rule are wrappers; plain ones, as from a configuration file, hold no others.
                foreach (LoggingRule rule in currentConfig.LoggingRules)
                {
                    rule.Targets.Remove(target);
                    foreach (var t in rule.Targets.OfType<NLog.Targets.Wrappers.CompoundTargetBase>())
                    {
                        t.Targets.Remove(target);
                    }
                }

                var ruleForUniqueName = currentConfig.LoggingRules.Where(x =>
                {
                    // Only a rule for exactly this name and this single level is reused; a second
                    // call at another level creates a separate rule.
                    return String.Compare(_uniqueName, x.LoggerNamePattern, true, System.Globalization.CultureInfo.InvariantCulture) == 0 && x.Levels.Contains(level) && x.Levels.Count == 1;
                }).FirstOrDefault();

                if (ruleForUniqueName == null)
                {
                    currentConfig.LoggingRules.Add(new LoggingRule(_uniqueName, level, new NLog.Targets.Wrappers.SplitGroupTarget(target)));
                }
                else
                {
                    // The new target is wrapped together with the existing ones in a fresh split
                    // group, so each message reaches all of them.
                    var newTarget = new NLog.Targets.Wrappers.SplitGroupTarget(target);
                    foreach (Target t in ruleForUniqueName.Targets)
                    {
                        newTarget.Targets.Add(t);
                    }
                    ruleForUniqueName.Targets.Clear();
                    ruleForUniqueName.Targets.Add(newTarget);
                }

                // Setting the configuration again is what makes NLog apply the changed rules to
                // existing loggers.
                LogManager.Configuration = currentConfig;
                LogManager.Configuration.Reload();
            }
        }

        private enum LogOutputType
        {
            File,
            Console,
            Debug,
        }

        private NLog.Targets.Target CreateTargetForType(LogOutputType t)
        {
            NLog.Targets.Target target;
            switch (t)
            {
                case LogOutputType.Console:
                    var consoleTarget = new ColoredConsoleTarget()
                        {
                            Layout = DEFAULT_LAYOUT,
                        };
                    // Only levels above Warn, meaning Error and Fatal, are shown white on red.
                    consoleTarget.RowHighlightingRules.Add(new ConsoleRowHighlightingRule("level > LogLevel.Warn", ConsoleOutputColor.White, ConsoleOutputColor.Red));
                
                    target = consoleTarget;
                    break;
                case LogOutputType.File:
                    var fileTarget = new FileTarget()
                        {
                            Layout = DEFAULT_LAYOUT,
                            FileName = System.IO.Path.Combine(Folder, string.Format("{0}.log", _uniqueName)),
                            ArchiveAboveSize = 10*1024*1024,
                            ArchiveFileName = System.IO.Path.Combine(Folder, _uniqueName + "(archive-{#}).log"),
                            MaxArchiveFiles = MaxFileArchiveCount,
                            ConcurrentWrites = true,
                            KeepFileOpen = false,
                        };
                    target = fileTarget;
                    break;
                case LogOutputType.Debug:
                    var dbTarget = new DebuggerTarget()
                        {
                            Layout = DEFAULT_LAYOUT,
                        };
                    target = dbTarget;
                    break;
                default:
                    throw new NotImplementedException("Cannot create target for: " + t);
            }

            return target;
        }

        #region ILogger
        public bool EnableFileOutput(LogLevel level)
        {
            lock (_lock)
            {
                // The target is created once and reused, so calling this again moves output to the
                // new level instead of adding a second file.
                if(_fileTarget == null) _fileTarget = CreateTargetForType(LogOutputType.File);
                AddTargetToConfiguration(TranslateLogLevel(level), _fileTarget); 
            }
            return true;
        }

        public bool EnableConsoleOutput(LogLevel level)
        {
            lock (_lock)
            {
                if (_consoleTarget == null) _consoleTarget = CreateTargetForType(LogOutputType.Console);
                AddTargetToConfiguration(TranslateLogLevel(level), _consoleTarget); 
            }
            return true;
        }
        #endregion

        private NLog.LogLevel TranslateLogLevel(LogLevel l)
        {
            switch (l)
            {
                case LogLevel.Debug: return NLog.LogLevel.Debug;
                case LogLevel.Info: return NLog.LogLevel.Info;
                case LogLevel.Error: return NLog.LogLevel.Error;
                // Any value outside the three known levels maps to Fatal, so only fatal messages
                // would pass.
                default: return NLog.LogLevel.Fatal;
            }
        }

        public void Info(string message)
        {
            _logger.Info(message);
        }

        public void Debug(string message)
        {
            _logger.Debug(message);
        }

        public void Error(string message)
        {
            _logger.Error(message);
        }

        public void Error(string message, Exception x)
        {
            _logger.Error(message, x);
        }

        public void Error(Exception x)
        {
            // An empty message is passed so the layout shows only the exception details.
            _logger.Error("", x);
        }

    }
}
