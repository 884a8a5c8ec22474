/*
 * Reads typed values from XML attributes: each XmlElement overload fetches the attribute text and
 * hands it to the matching string parser. That parser returns a fixed default instead of throwing
 * when the text is missing or malformed. Vectors are comma-separated floats and colors are
 * semicolon-separated floats.
 */
using UnityEngine;
using System.Xml ;
using System.Globalization ;

public class XMLHelper {

    public static string GetValueWithString( XmlElement xe , string name ){
        string retStr = xe.GetAttribute( name ) ;
        // XmlElement.GetAttribute yields an empty string for a missing attribute, so absent and
        // empty both become null here.
        if( string.IsNullOrEmpty( retStr ) )retStr = null ;
        return retStr ;
    }
    public static int GetValueWithInt( XmlElement xe , string name ){
        return GetValueWithInt( xe.GetAttribute( name ) );
    }

    public static bool GetValueWithBool( XmlElement xe , string name ){
        return GetValueWithBool( xe.GetAttribute( name ) );
    }

    public static float GetValueWithFloat( XmlElement xe , string name ){
        return GetValueWithFloat( xe.GetAttribute( name ) );
    }

    public static Vector2 GetValueWithVector2( XmlElement xe , string name ){
        return GetValueWithVector2( xe.GetAttribute( name ) );
    }

    public static Vector3 GetValueWithVector3( XmlElement xe , string name ){
        return GetValueWithVector3( xe.GetAttribute( name ) );
    }

    public static Color GetValueWithColor( XmlElement xe , string name ){
        return GetValueWithColor( xe.GetAttribute( name ) );
    }

    public static bool GetValueWithBool( string boolString ){
        bool tempBool ;
        // Only "true" or "false" parse, in any case and with surrounding spaces allowed; "1" or
        // "yes" give false.
        if( ! bool.TryParse( boolString , out tempBool ) )tempBool = false ;
        return tempBool ;
    }

    public static int GetValueWithInt( string intString ){
        int intTemp;
        // Failure, as with "12.5" or a value too large for int, gives 0.
        if( ! int.TryParse( intString , out intTemp ) )intTemp = 0 ;
        return intTemp ;
    }

    /// <summary>
    /// float.TryParse uses the invariant culture, so the decimal separator is '.' whatever the device
    /// locale.
    /// </summary>
    public static float GetValueWithFloat( string floatString ){
        float floatTemp ;
        if( ! float.TryParse( floatString , NumberStyles.Float | NumberStyles.AllowThousands , CultureInfo.InvariantCulture , out floatTemp ) )floatTemp = 0.0f ;
        return floatTemp ;
    }

    public static Vector2 GetValueWithVector2( string vector2String ){
        Vector2 vect2 = Vector2.zero ;
        if( string.IsNullOrEmpty( vector2String ) ){
            return vect2 ;
        }

        // Needs exactly two parts, else the zero vector: "1.5,2" gives (1.5, 2), while "1,2,3"
        // gives (0, 0); a part that fails to parse becomes 0 on its own.
        string[] valList = vector2String.Split( new char[]{ ',' } ) ;
        if( valList.Length == 2 ){
            vect2.x = GetValueWithFloat( valList[0] );
            vect2.y = GetValueWithFloat( valList[1] );
        }

        return vect2 ;
    }

    public static Vector3 GetValueWithVector3( string vector3String ){
        Vector3 vect3 = Vector3.zero ;
        if( string.IsNullOrEmpty( vector3String) ){
            return vect3 ;
        }

        // Same rule with three parts: "0,1.5,-2" gives (0, 1.5, -2).
        string[] valList = vector3String.Split( new char[]{ ',' } ) ;
        if( valList.Length == 3 ){
            vect3.x = GetValueWithFloat( valList[0] );
            vect3.y = GetValueWithFloat( valList[1] );
            vect3.z = GetValueWithFloat( valList[2] );
        }

        return vect3 ;
    }

    public static Color GetValueWithColor( string colorString ){
        // Default is gray with alpha 0, so a missing or malformed color is fully transparent.
        Color color = Color.gray ;
        color.a = 0.0f ;
        if( string.IsNullOrEmpty( colorString ) ) return color ;

        string[] valList = colorString.Split( new char[]{ ';' } ) ;
        // Four parts r;g;b;a taken as given, with no 0-255 scaling or clamping: "1;0;0;1" is
        // opaque red.
        if( valList.Length == 4 ){
            color = new Color(  GetValueWithFloat( valList[0] ) , GetValueWithFloat(valList[1]) , GetValueWithFloat(valList[2]) , GetValueWithFloat(valList[3]) ); ;
        }

        return color ;
    }
}
