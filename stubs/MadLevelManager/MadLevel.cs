// Stand-in for the level manager (outside code): a small working replacement that reads the game's
// level configuration from Resources/levels.txt (one level a line: name|type|group|scene|arguments,
// in order), loads a level's scene with its arguments and keeps completion in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace MadLevelManager
{
    public class MadLevelConfiguration
    {
        public class Group
        {
            public int id;
            public string name;
        }

        public class Level
        {
            public string name, sceneName, arguments;
            public MadLevel.Type type;
            public int groupId, order;
        }

        public List<Group> groups = new List<Group>();
        public List<Level> levels = new List<Level>();

        public Level FindLevelByName(string name) => levels.FirstOrDefault(l => l.name == name);
        public Group FindGroupByName(string name) => groups.FirstOrDefault(g => g.name == name);

        internal static MadLevelConfiguration Read(string file)
        {
            MadLevelConfiguration config = new MadLevelConfiguration();
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim() != ""))
            {
                string[] f = line.Split('|');
                Group g = config.FindGroupByName(f[2]);
                if (g == null) config.groups.Add(g = new Group { id = config.groups.Count, name = f[2] });
                config.levels.Add(new Level
                {
                    name = f[0], type = Enum.Parse<MadLevel.Type>(f[1]), groupId = g.id,
                    order = config.levels.Count, sceneName = f[3], arguments = f[4]
                });
            }
            return config;
        }
    }

    public static class MadLevel
    {
        public enum Type { Other, Level, Extra }

        static MadLevelConfiguration configuration;
        public static MadLevelConfiguration activeConfiguration =>
            configuration ??= MadLevelConfiguration.Read(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.txt"));

        public static string arguments, currentLevelName, currentGroupName;
        public static bool hasExtension => false;
        public static bool CanContinue() => false;
        public static void Continue() { }

        public static void LoadLevelByName(string name)
        {
            MadLevelConfiguration.Level level = activeConfiguration.FindLevelByName(name);
            currentLevelName = level.name;
            currentGroupName = activeConfiguration.groups[level.groupId].name;
            arguments = level.arguments;
            Application.LoadLevel(level.sceneName);
        }

        static MadLevelConfiguration.Level Next(Type type)
        {
            MadLevelConfiguration.Level current = activeConfiguration.FindLevelByName(currentLevelName);
            return activeConfiguration.levels.Where(l => current != null && l.groupId == current.groupId && l.type == type && l.order > current.order)
                .OrderBy(l => l.order).FirstOrDefault();
        }

        public static bool HasNextInGroup(Type type) => Next(type) != null;
        public static void LoadNextInGroup(Type type) => LoadLevelByName(Next(type).name);
    }

    public static class MadLevelProfile
    {
        public static void SetCompleted(string levelName, bool completed) => PlayerPrefs.SetInt("completed " + levelName, completed ? 1 : 0);
        public static bool IsCompleted(string levelName) => PlayerPrefs.GetInt("completed " + levelName) == 1;
    }
}
