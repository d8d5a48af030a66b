using Data.Gis.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.Utility;
using Torsalin.Gis.MapX.Properties;
using MapXLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Torsalin.Gis.MapX
{
    public static class StyleWork
    {
        private static Dictionary<object, Style> CachedStyles = new Dictionary<object, Style>();
        public static object Serialize(Style styleObj)
        {
            PropertyInfo[] properties = styleObj.GetType().GetProperties();

            styleObj.SymbolBitmapTransparent = true;
            SHashtable results = new SHashtable { { ".SymbolFont.Bold",styleObj.SymbolFont.Bold},
                                                     {".SymbolFont.Charset",styleObj.SymbolFont.Charset},
                                                    {".SymbolFont.Italic",styleObj.SymbolFont.Italic},
                                                    {".SymbolFont.Name",styleObj.SymbolFont.Name},
                                                    {".SymbolFont.Size",styleObj.SymbolFont.Size},
                                                    {".SymbolFont.Strikethrough",styleObj.SymbolFont.Strikethrough},
                                                    {".SymbolFont.Underline",styleObj.SymbolFont.Underline},
                                                    {".SymbolFont.Weight",styleObj.SymbolFont.Weight},
                                                      { ".TextFont.Bold",styleObj.TextFont.Bold},
                                                     {".TextFont.Charset",styleObj.TextFont.Charset},
                                                    {".TextFont.Italic",styleObj.TextFont.Italic},
                                                    {".TextFont.Name",styleObj.TextFont.Name},
                                                    {".TextFont.Size",styleObj.TextFont.Size},
                                                    {".TextFont.Strikethrough",styleObj.TextFont.Strikethrough},
                                                    {".TextFont.Underline",styleObj.TextFont.Underline},
                                                    {".TextFont.Weight",styleObj.TextFont.Weight},
                                                    };


            foreach (var prop in properties)
            {
                var value = prop.GetValue(styleObj, null);


                if (!value.GetType().IsCOMObject)
                {
                    if (value.GetType().IsEnum)
                    { 
                        results.Add(prop.Name, Convert.ChangeType(Convert.ChangeType(value, typeof(int)), typeof(string)));
                    }
                    else
                        results.Add(prop.Name, Convert.ChangeType(value, typeof(string)));


                }
            }

            MemoryStream stream = new MemoryStream();
            XmlTextWriter writer;
            writer = new XmlTextWriter(stream, Encoding.UTF8);
            (XmlUtility.SerializerCache.GetSerializer(typeof(SHashtable))).Serialize(writer, results);
            writer.Close();
            string res = Encoding.UTF8.GetString(stream.ToArray());
            stream.Close();
            return res;
        }

        public static Style Deserialize(object styleObj, string key = null)
        {


            if (string.IsNullOrEmpty(key) && CachedStyles.ContainsKey(styleObj))
            {
                return CachedStyles[styleObj];
            }
            if (!string.IsNullOrEmpty(key) && CachedStyles.ContainsKey(key + styleObj.ToString()))
            {
                return CachedStyles[key + styleObj.ToString()];
            }
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes((string)styleObj));
            var results = (SHashtable)(XmlUtility.SerializerCache.GetSerializer(typeof(SHashtable))).Deserialize(stream);
            stream.Close();

            Style style = new StyleClass();
            style.SymbolType = (SymbolTypeConstants)short.Parse(results["SymbolType"].ToString());

            style.SymbolFont.Bold = Convert.ToBoolean(results[".SymbolFont.Bold"].ToString());
            style.SymbolFont.Charset = short.Parse(results[".SymbolFont.Charset"].ToString());
            style.SymbolFont.Italic = Convert.ToBoolean(results[".SymbolFont.Italic"].ToString());
            style.SymbolFont.Name = results[".SymbolFont.Name"].ToString();
            style.SymbolFont.Size = decimal.Parse(results[".SymbolFont.Size"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            style.SymbolFont.Strikethrough = Convert.ToBoolean(results[".SymbolFont.Strikethrough"].ToString());
            style.SymbolFont.Underline = Convert.ToBoolean(results[".SymbolFont.Underline"].ToString());
            style.SymbolFont.Weight = short.Parse(results[".SymbolFont.Weight"].ToString());

            style.TextFont.Bold = Convert.ToBoolean(results[".TextFont.Bold"].ToString());
            style.TextFont.Charset = short.Parse(results[".TextFont.Charset"].ToString());
            style.TextFont.Italic = Convert.ToBoolean(results[".TextFont.Italic"].ToString());
            style.TextFont.Name = results[".TextFont.Name"].ToString();
            style.TextFont.Size = decimal.Parse(results[".TextFont.Size"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
            style.TextFont.Strikethrough = Convert.ToBoolean(results[".TextFont.Strikethrough"].ToString());
            style.TextFont.Underline = Convert.ToBoolean(results[".TextFont.Underline"].ToString());
            style.TextFont.Weight = short.Parse(results[".TextFont.Weight"].ToString());




            foreach (DictionaryEntry item in (Hashtable)results)
            {
                if (item.Key.ToString() != "SymbolType" && (item.Key as string)[0] != '.' && style.GetType().GetProperty(item.Key.ToString()).CanWrite)
                {
                    if (style.GetType().GetProperty(item.Key.ToString()).GetValue(style, null).GetType().IsEnum)
                        style.GetType().GetProperty(item.Key.ToString()).SetValue(style, Convert.ToUInt16(item.Value), null);
                    else
                        style.GetType().GetProperty(item.Key.ToString()).SetValue(style, Convert.ChangeType(item.Value, style.GetType().GetProperty(item.Key.ToString()).PropertyType), null);
                }
            }
            if (string.IsNullOrEmpty(key))
                return CachedStyles[styleObj] = style;
            else
                return CachedStyles[key + styleObj.ToString()] = style;
        }

        public static Style GetDefaultPointStyle()
        {
            StyleClass style = new StyleClass();
            style.SymbolFont.Name = "Map Symbols";
            style.SymbolCharacter = 35;
            style.SymbolFont.Size = 10;
            style.SymbolFontColor = 16743504;
            style.SymbolFontHalo = false;
            style.SymbolFontShadow = false;
            style.SymbolFontBackColor = 0;
            style.SymbolFont.Bold = false;
            style.SymbolFont.Italic = false;
            style.SymbolFontOpaque = false;
            return style;
        }


        public static Style GetDefaultLineStyle()
        {
            StyleClass style = new StyleClass();
            style.LineColor = 255;
            style.LineStyle = PenStyleConstants.miPenSolid;
            style.LineWidth = 3;

            return style;
        }

        public static Style GetDefaultLineAndPointStyle()
        {
            Style style = GetDefaultPointStyle();
            style.LineColor = 255;
            style.LineStyle = PenStyleConstants.miPenSolid;
            style.LineWidth = 5;

            return style;
        }


        public static string GetDefaultFlightPlanStyle()
        {
            return @"﻿<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>TextFontRotation</key><value>0</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>LineStyle</key><value>4</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>RegionTransparent</key><value>True</value></item><item><key>SymbolFontColor</key><value>12582912</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>LineColor</key><value>16720016</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>.TextFont.Weight</key><value>400</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>.TextFont.Size</key><value>9,75</value></item><item><key>TextFontColor</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>12</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>SymbolType</key><value>0</value></item><item><key>RegionColor</key><value>13684991</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>LineWidth</key><value>1</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>RegionBorderColor</key><value>255</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>RegionPattern</key><value>16</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>SymbolCharacter</key><value>34</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>True</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";
        }


        public static Style GetDefaultRegionStyle()
        {
            StyleClass style = new StyleClass();
            style.RegionPattern = FillPatternConstants.miPatternSolid;
            style.RegionColor = 65535;
            style.RegionBackColor = 16777215;
            style.RegionBorderStyle = PenStyleConstants.miPenSolid;
            style.RegionBorderColor = 27552;
            style.RegionBorderWidth = 1;

            return style;
        }


        public static string GetDefaultISDMStyle()
        {
            return @"<?xml version=""1.0"" encoding=""utf-8""?><SHashtable><dictionary><item><key>LineColor</key><value>0</value></item><item><key>SymbolFontBackColor</key><value>16777215</value></item><item><key>.SymbolFont.Strikethrough</key><value>False</value></item><item><key>RegionBorderWidth</key><value>1</value></item><item><key>.SymbolFont.Underline</key><value>False</value></item><item><key>TextFontDblSpace</key><value>False</value></item><item><key>TextFontBackColor</key><value>16777215</value></item><item><key>SupportsBitmapSymbols</key><value>True</value></item><item><key>TextFontHalo</key><value>True</value></item><item><key>SymbolBitmapName</key><value /></item><item><key>SymbolFontShadow</key><value>False</value></item><item><key>SymbolFontOpaque</key><value>False</value></item><item><key>LineStyle</key><value>1</value></item><item><key>.TextFont.Charset</key><value>204</value></item><item><key>MaxVectorSymbolCharacter</key><value>67</value></item><item><key>.SymbolFont.Name</key><value>Map Symbols</value></item><item><key>LineStyleCount</key><value>119</value></item><item><key>SymbolVectorSize</key><value>14</value></item><item><key>RegionBorderStyle</key><value>1</value></item><item><key>.TextFont.Weight</key><value>400</value></item><item><key>TextFontAllCaps</key><value>False</value></item><item><key>.TextFont.Size</key><value>24</value></item><item><key>TextFontColor</key><value>128</value></item><item><key>SymbolCharacter</key><value>55</value></item><item><key>LineWidthUnit</key><value>0</value></item><item><key>TextFontOpaque</key><value>False</value></item><item><key>.TextFont.Strikethrough</key><value>False</value></item><item><key>.TextFont.Bold</key><value>False</value></item><item><key>SymbolFontRotation</key><value>0</value></item><item><key>.SymbolFont.Weight</key><value>400</value></item><item><key>.SymbolFont.Size</key><value>14,25</value></item><item><key>SymbolBitmapColor</key><value>0</value></item><item><key>RegionTransparent</key><value>True</value></item><item><key>RegionBackColor</key><value>16777215</value></item><item><key>RegionPattern</key><value>15</value></item><item><key>MinVectorSymbolCharacter</key><value>32</value></item><item><key>.TextFont.Italic</key><value>False</value></item><item><key>TextFontShadow</key><value>False</value></item><item><key>SymbolType</key><value>0</value></item><item><key>LineSupportsInterleave</key><value>False</value></item><item><key>RegionColor</key><value>2105599</value></item><item><key>LineInterleaved</key><value>False</value></item><item><key>SymbolFontColor</key><value>0</value></item><item><key>.TextFont.Underline</key><value>False</value></item><item><key>TextFontRotation</key><value>0</value></item><item><key>RegionBorderColor</key><value>255</value></item><item><key>SymbolBitmapTransparent</key><value>True</value></item><item><key>SymbolBitmapSize</key><value>14</value></item><item><key>LineWidth</key><value>1</value></item><item><key>.TextFont.Name</key><value>Arial</value></item><item><key>.SymbolFont.Charset</key><value>2</value></item><item><key>SymbolVectorColor</key><value>0</value></item><item><key>SymbolBitmapOverrideColor</key><value>False</value></item><item><key>.SymbolFont.Bold</key><value>False</value></item><item><key>RegionBorderWidthUnit</key><value>0</value></item><item><key>SymbolFontHalo</key><value>False</value></item><item><key>.SymbolFont.Italic</key><value>False</value></item></dictionary></SHashtable>";
        }


        public static Style GetModifyISDMStyle(object style, string type)
        {


            Style result = Deserialize(style, "ISDMFire" + type);

            if (type == "0")
                result.RegionBorderStyle = PenStyleConstants.miPenDash;

            result.RegionBorderWidth = 2;


            return result;
        }


        public static Style GetDefaultMobObjStyle()
        {
            StyleClass style = new StyleClass();
            style.SymbolFont.Name = "Map Symbols";
            style.SymbolCharacter = 53;
            style.SymbolFont.Size = 36;
            style.SymbolFontColor = 0;
            style.SymbolFontHalo = true;
            style.SymbolFontShadow = false;
            style.SymbolFontBackColor = 16777215;
            style.SymbolFont.Bold = false;
            style.SymbolFont.Italic = false;
            style.SymbolFontOpaque = false;
            return style;
        }

        public static Style GetDefaultIconStyle()
        {
            return new StyleClass();
        }


        public static string GetFireStyle(string type)
        {
            if (type.ToLower().Contains("лик"))
                if (type.ToLower().Contains("налет"))
                    return "fire_black_nalet.bmp";
                else
                    return "fire_black.bmp";
            else
            if (type.ToLower().Contains("кчс"))
                if (type.ToLower().Contains("налет"))
                    return "fire_kchs_nalet.bmp";
                else
                    return "fire_kchs.bmp";
            else
            if (type.ToLower().Contains("лок"))
                if (type.ToLower().Contains("налет"))
                    return "fire_green_nalet.bmp";
                else
                    return "fire_green.bmp";
            else
                if (type.ToLower().Contains("налет"))
                return "fire_red_nalet.bmp";
            return "fire_red.bmp";
        }

        public static string GetYasenThemeStyle(string type)
        {
            if (type == "2")
                return "KPO2.BMP";
            else if (type == "3")
                return "KPO3.BMP";
            else if (type == "4")
                return "KPO4.BMP";
            else if (type == "5")
                return "KPO5.BMP";
            return "KPO1.BMP";
        }

        public static void CheckIcons()
        {
            try
            {
                foreach (var item in StyleWork.GetMapXPath())
                {
                    if (Directory.Exists(item))
                    {
                        System.Drawing.Image im = Resources._2_fire;
                        im.Save(item + "\\2_fire.bmp");

                        im = Resources._3_fire;
                        im.Save(item + "\\3_fire.bmp");

                        im = Resources._4_fire;
                        im.Save(item + "\\4_fire.bmp");
                        im = Resources._2_fire_nalet;
                        im.Save(item + "\\2_fire_nalet.bmp");

                        im = Resources._3_fire_nalet;
                        im.Save(item + "\\3_fire_nalet.bmp");

                        im = Resources._4_fire_nalet;
                        im.Save(item + "\\4_fire_nalet.bmp");
                        im = Resources.fire_red;
                        im.Save(item + "\\fire_red.bmp");
                        im = Resources.fire_green;
                        im.Save(item + "\\fire_green.bmp");
                        im = Resources.fire_kchs;
                        im.Save(item + "\\fire_kchs.bmp");
                        im = Resources.fire_black;
                        im.Save(item + "\\fire_black.bmp");
                        im = Resources.fire_red_nalet;
                        im.Save(item + "\\fire_red_nalet.bmp");
                        im = Resources.fire_green_nalet;
                        im.Save(item + "\\fire_green_nalet.bmp");
                        im = Resources.fire_kchs_nalet;
                        im.Save(item + "\\fire_kchs_nalet.bmp");
                        im = Resources.fire_black_nalet;
                        im.Save(item + "\\fire_black_nalet.bmp");



                        im = Resources.KPO1;
                        im.Save(item + "\\KPO1.bmp");
                        im = Resources.KPO2;
                        im.Save(item + "\\KPO2.bmp");
                        im = Resources.KPO3;
                        im.Save(item + "\\KPO3.bmp");
                        im = Resources.KPO4;
                        im.Save(item + "\\KPO4.bmp");
                        im = Resources.KPO5;
                        im.Save(item + "\\KPO5.bmp");
                        im = Resources.F32_16c;
                        im.Save(item + "\\F32_16c.bmp");
                        im = Resources.foto_points;
                        im.Save(item + "\\foto_points.bmp");
                        im = Resources.camera;
                        im.Save(item + "\\camera.bmp");
                        im = Resources.brasario;
                        im.Save(item + "\\brasario.bmp");
                        im = Resources.flag_red32;
                        im.Save(item + "\\flag_red32.bmp");
                        im = Resources.Info256a;
                        im.Save(item + "\\Info256a.bmp");
                    }
                }




            }
            catch (Exception)
            {
            }
        }


        public static string GetRandomIconName(GPSEventBase eventBase)
        {
            return "PIN1-32.BMP";
        }

        public static Style GetIconStyle(string iconName)
        {
            StyleClass style = new StyleClass();
            style.SymbolType = SymbolTypeConstants.miSymbolTypeBitmap;
            style.SymbolBitmapTransparent = true;
            style.SymbolBitmapSize = 25;
            style.SymbolBitmapName = iconName;

            return style;
        }

        public static Style GetIconStyle(string iconName, int size)
        {
            StyleClass style = new StyleClass();
            style.SymbolType = SymbolTypeConstants.miSymbolTypeBitmap;
            style.SymbolBitmapTransparent = true;
            style.SymbolBitmapSize = size;
            style.SymbolBitmapName = iconName;

            return style;
        }

        public static string[] GetMapXPath()
        {
            string res = "";
            string resX = "";
            string resXX = "";
            string res64 = "";
            string resX64 = "";
            string resXX64 = "";

            res = @"C:\Program Files (x86)\MapInfo\MapX\CUSTSYMB";
            resX = @"C:\Program Files (x86)\MapInfo\MapX 5.0\CUSTSYMB";
            resXX = @"C:\Program Files (x86)\MapInfo\MapX 5.0.2\CUSTSYMB";
            res64 = @"C:\Program Files\MapInfo\MapX\CUSTSYMB";
            resX64 = @"C:\Program Files\MapInfo\MapX 5.0\CUSTSYMB";
            resXX64 = @"C:\Program Files\MapInfo\MapX 5.0.2\CUSTSYMB";




            return new string[] { resX, res, resXX, res64, resX64, resXX64 };
        }

        public static object ChangeTextPart(object style, uint color)
        {
            Style customstyle = Deserialize(style, "ChangeTextPart");
            customstyle.TextFont.Size = 24;
            customstyle.TextFontHalo = true;
            customstyle.TextFontColor = color;
            return StyleWork.Serialize(customstyle);
        }
    }
}
