/*
 * Copies name/value rows onto the public static fields of CommonConstraints and
 * GameRoomConstraints by reflection. Callers fill _CommonConstraints and _GameRoomConstraints with
 * Node rows, then call MappingToGameConstraints. Each row is matched to a field by its trimmed
 * name, and its text is parsed according to that field's type. A row is skipped silently when its
 * name matches no field, its value fails to parse, or the assignment throws, so the field keeps
 * its compiled default.
 */
using System;
using System.Collections.Generic;

namespace DLL_Common.Constraints
{
    public class ConstraintsLoader
    {
        public List<Node> _CommonConstraints  = new List<Node>();
        public List<Node> _GameRoomConstraints = new List<Node>();

        /// <summary>
        /// One configuration row; only name and value are read by the mapping, while idx and type
        /// are not consulted.
        /// </summary>
        public class Node
        {
            public int idx;
            public string name;
            public string type;
            public string value;
        }

        public void MappingToGameConstraints()
        {
            // Common
            {
                var _type = typeof(CommonConstraints);

                if (null != _type)
                {
                    foreach (var n in _CommonConstraints)
                    {
                        try
                        {
                            // Only public static fields are searched, the name has surrounding
                            // spaces removed, and the lookup is case-sensitive.
                            var _field = _type.GetField(n.name.Trim(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                            if (null == _field) continue;

                            // Dispatch uses the runtime type name, so an int field matches Int32,
                            // a long matches Int64 and a float matches Single.
                            switch (_field.FieldType.Name)
                            {
                                case "Int32":
                                    // Numbers are parsed as double and then truncated, so a value
                                    // of "2.9" stores 2 and "1e3" stores 1000.
                                    try { _field.SetValue(null, (int)double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                case "Int64":
                                    try { _field.SetValue(null, (long)double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                case "Single":
                                    try { _field.SetValue(null, (float)double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                // Any other field type, such as the string field termsofservice,
                                // receives the raw value without trimming.
                                default:
                                    try { _field.SetValue(null, n.value); }
                                    catch { }
                                    break;
                            }

                        }
                        catch { }
                    }
                }
            }

            {
                // Same mapping for GameRoomConstraints, which also handles double fields and trims
                // string values before storing them.
                var _type = typeof(GameRoomConstraints);
                if (null != _type)
                {
                    foreach (var n in _GameRoomConstraints)
                    {
                        try
                        {
                            var _field = _type.GetField(n.name.Trim(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                            if (null == _field) continue;

                            switch (_field.FieldType.Name)
                            {
                                case "Int32":
                                    try { _field.SetValue(null, (int)double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                case "Int64":
                                    try { _field.SetValue(null, (long)double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                case "Single":
                                    try { _field.SetValue(null, (float)double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                case "Double":
                                    // Double fields keep fractions, so "1.5" for Delay_RollingDice
                                    // is stored as 1.5.
                                    try { _field.SetValue(null, double.Parse(n.value.Trim())); }
                                    catch { }
                                    break;
                                case "String":
                                    try { _field.SetValue(null, n.value.Trim()); }
                                    catch { }
                                    break;
                                default:
                                    try { _field.SetValue(null, n.value); }
                                    catch { }
                                    break;
                            }
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
