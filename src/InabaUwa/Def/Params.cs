/*
 * Loads stage layouts from Def/StageData.xml on the first read of StageData.Stagedatas and caches
 * them in the static list. Each stage element becomes a StageData, and each of its yu children
 * becomes a Data with a type and an x, y position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace InabaUwa.Def
{
    public class Data
    {
        public YukkuriType type;
        public double x;
        public double y;
    }

    public class StageData
    {
        public static List<StageData> stagedatas;
        public List<Data> data;
        public static List<StageData> Stagedatas
        {
            get
            {
                // A failed load throws to the caller and leaves stagedatas null, so the next read
                // tries again.
                if ( stagedatas == null )
                    init();
                return stagedatas;
            }
        }

        private static void init()
        {
            using ( XmlReader reader = XmlReader.Create( "Def/StageData.xml" ) )
            {
                XElement xml = XElement.Load( reader );
                IEnumerable<StageData> sdata =
                    from el in xml.Elements( "stage" )
                    select new StageData()
                    {
                        data = ( from datas in el.Elements( "yu" )
                                 select new Data()
                                 {
                                     // The type name matches case-insensitively, so "Marisa" gives
                                     // marisa. An unknown name or a missing attribute throws.
                                     type = ( YukkuriType ) Enum.Parse( typeof( YukkuriType ), ( string ) datas.Attribute( "type" ), true ),
                                     x = ( double ) datas.Attribute( "x" ),
                                     y = ( double ) datas.Attribute( "y" )
                                 } ).ToList()
                    };

                stagedatas = sdata.ToList();
            }
        }


    }

}
