using System;
using System.Collections.Generic;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// The named arguments of each cheat, as the cheat panel shows and edits them: values (bool,
    /// int, float, string), a dropdown's options and choice, buttons and read-only info lines.
    /// Reading an argument that is not set gives null.
    /// </summary>
    public static class CheatArgumentHelper
    {
        /// <summary>A dropdown's options and the index of the chosen one.</summary>
        public class Dropdown
        {
            public List<string> Options;
            public int Selected;
        }

        /// <summary>A read-only line's text.</summary>
        public class Info
        {
            public string Text;
        }

        private static readonly Dictionary<BaseCheat, Dictionary<string, object>> Arguments = new Dictionary<BaseCheat, Dictionary<string, object>>();

        /// <summary>The cheat's arguments by name, in the order they were set.</summary>
        public static Dictionary<string, object> GetArguments(BaseCheat cheat)
        {
            Dictionary<string, object> arguments;
            if (!Arguments.TryGetValue(cheat, out arguments))
                Arguments[cheat] = arguments = new Dictionary<string, object>();
            return arguments;
        }

        private static void Set(BaseCheat cheat, string name, object value)
        {
            GetArguments(cheat)[name] = value;
        }

        private static object Get(BaseCheat cheat, string name)
        {
            object value;
            return GetArguments(cheat).TryGetValue(name, out value) ? value : null;
        }

        public static void SetBoolArgument(BaseCheat cheat, string name, bool value) { Set(cheat, name, value); }

        public static bool? GetBoolArgument(BaseCheat cheat, string name) { return (bool?)Get(cheat, name); }

        public static void SetIntArgument(BaseCheat cheat, string name, int value) { Set(cheat, name, value); }

        public static int? GetIntArgument(BaseCheat cheat, string name) { return (int?)Get(cheat, name); }

        public static void SetFloatArgument(BaseCheat cheat, string name, float value) { Set(cheat, name, value); }

        public static float? GetFloatArgument(BaseCheat cheat, string name) { return (float?)Get(cheat, name); }

        public static void SetStringArgument(BaseCheat cheat, string name, string value) { Set(cheat, name, value); }

        public static string GetStringArgument(BaseCheat cheat, string name) { return (string)Get(cheat, name); }

        public static void SetDropdownArgument(BaseCheat cheat, string name, List<string> options, int selected)
        {
            Set(cheat, name, new Dropdown { Options = options, Selected = selected });
        }

        /// <summary>The chosen option's text.</summary>
        public static string GetDropdownArgument(BaseCheat cheat, string name)
        {
            var dropdown = (Dropdown)Get(cheat, name);
            return dropdown.Options[dropdown.Selected];
        }

        public static void SetButtonArgument(BaseCheat cheat, string name, Action onClick) { Set(cheat, name, onClick); }

        /// <summary>A read-only line shown with the cheat.</summary>
        public static void SetInfo(BaseCheat cheat, string name, string info) { Set(cheat, name, new Info { Text = info }); }

        /// <summary>Redraws the argument views of the cheat after its arguments changed.</summary>
        public static void RefreshView(BaseCheat cheat)
        {
            foreach (var view in cheat.GetComponentsInChildren<IArgumentView>())
                view.RefreshView();
        }
    }
}
