/*
 * Finds colliders on a layer mask inside a box, sphere or cone placed at this object's transform,
 * and draws that shape as editor gizmos. CheckCollider runs a short cast along transform.forward
 * into one shared hit buffer and copies the colliders into the caller's array. For the cone it
 * first keeps only the sphere hits that lie within Angle of forward. OnDrawGizmos reads the same
 * CheckType, HalfExtents, Raduis and Angle fields, so the outline follows what CheckCollider
 * tests.
 */
using UnityEngine;

public class CheckArea : MonoBehaviour {

    public enum EChcekType{ SPHERE , BOX , CONE }

    [SerializeField]
    public EChcekType CheckType = EChcekType.BOX ;

    const int _LAYER_SIZE = 32 ;

    [SerializeField]
    public Vector3 HalfExtents;

    [SerializeField]
    public float Raduis ;

    [SerializeField]
    public float Angle ;

    /// <summary>
    /// Passed straight to the casts as a layer mask, so bit n set selects layer n; 0 matches
    /// nothing.
    /// </summary>
    [SerializeField]
    int CheckLayer ;

    /// <summary>
    /// Static, so every CheckArea shares it: each CheckCollider call overwrites earlier results,
    /// and one cast reports at most 128 hits.
    /// </summary>
    static RaycastHit[] hits = new RaycastHit[ 128 ];

    [SerializeField]
    bool[] IsChecks= new bool[ _LAYER_SIZE ];

    public void SetBoxCollider( Vector3 halfExtents ){ HalfExtents = halfExtents ; }
    public void SetSphereCollider( float radius ){ Raduis = radius  ; }

    /// <summary>
    /// Fills colliders from index 0; the caller allocates the array, and entries past those written
    /// keep their old contents.
    /// </summary>
    public int CheckCollider( ref Collider[] colliders){
        int size = 0 ;
        Vector3 pos = transform.position ;
        if( CheckType == EChcekType.SPHERE ) {
            size = Physics.SphereCastNonAlloc( pos , Raduis , transform.forward , hits , 0.1f , CheckLayer , QueryTriggerInteraction.Ignore );
        } else if( CheckType == EChcekType.BOX ) {
            size = Physics.BoxCastNonAlloc( pos , HalfExtents , transform.forward , hits , transform.rotation , 0.1f , CheckLayer , QueryTriggerInteraction.Ignore );
        } else if( CheckType == EChcekType.CONE )  {
            // Cone: gather candidates with a sphere of Raduis, then keep those whose closest
            // bounds point is in front and within Angle/2 of forward; with Angle 90, a point 30°
            // off forward is kept and one at 50° is dropped.
            size = Physics.SphereCastNonAlloc( pos , Raduis , transform.forward , hits , 0.1f , CheckLayer , QueryTriggerInteraction.Ignore );
            int i = 0 ;
            for( int index = 0 ; index < Mathf.Min( hits.Length , size ) && i < colliders.Length ; index ++ ){
                RaycastHit hit = hits[ index ] ;
                Collider col = hit.collider ;
                Vector3 closestPoint = col.ClosestPointOnBounds( transform.position );
                Vector3 vec = closestPoint - transform.position ;
                if( Vector3.Dot( vec , transform.forward  ) > 0 && Vector3.Angle( vec , transform.forward ) < Angle/2 ){
                    colliders[ i ] = col ;
                    i ++ ;
                }
            }

            size = i ;
            return size ;
        }

        // Box and sphere hits are copied in cast order, up to whichever of hit count and array
        // length is smaller.
        for( int i = 0 ; i < Mathf.Min( size , colliders.Length ); i ++ ){
            RaycastHit r = hits[ i ] ;
            colliders[i] = r.collider ;
        }

        return size ;
    }

    void OnDrawGizmos(){
        if(  IsChecks != null && IsChecks != null ){
        }

        Gizmos.color = Color.red ;

        if( CheckType == EChcekType.BOX ) {
            Vector3 pos = transform.position ;
            // Corners of the box oriented by the transform: min* lie on the -right face and max*
            // on the +right face, and within a face the four differ by the signs of forward and
            // up.
            Vector3 minPos = pos - transform.right * HalfExtents.x + transform.forward * HalfExtents.z - transform.up * HalfExtents.y ;
            Vector3 minPos1 = pos - transform.right * HalfExtents.x - transform.forward * HalfExtents.z - transform.up * HalfExtents.y ;
            Vector3 minPos2 = pos - transform.right * HalfExtents.x + transform.forward * HalfExtents.z + transform.up * HalfExtents.y ;
            Vector3 minPos3 = pos - transform.right * HalfExtents.x - transform.forward * HalfExtents.z + transform.up * HalfExtents.y ;

            Vector3 maxPos = pos + transform.right * HalfExtents.x + transform.forward * HalfExtents.z - transform.up * HalfExtents.y ;
            Vector3 maxPos1 = pos + transform.right * HalfExtents.x - transform.forward * HalfExtents.z - transform.up * HalfExtents.y ;
            Vector3 maxPos2 = pos + transform.right * HalfExtents.x + transform.forward * HalfExtents.z + transform.up * HalfExtents.y ;
            Vector3 maxPos3 = pos + transform.right * HalfExtents.x - transform.forward * HalfExtents.z + transform.up * HalfExtents.y ;

            // Outline the -right face, join each corner to its +right partner, then outline the
            // +right face: twelve edges.
            Gizmos.DrawLine( minPos , minPos1 ) ; 
            Gizmos.DrawLine( minPos1 , minPos3 ) ; 

            Gizmos.DrawLine( minPos3 , minPos2 ) ; 

            Gizmos.DrawLine( minPos2 , minPos ) ;

            Gizmos.DrawLine( minPos , maxPos ) ;
            Gizmos.DrawLine( minPos1 , maxPos1 ) ;
            Gizmos.DrawLine( minPos2 , maxPos2 ) ;
            Gizmos.DrawLine( minPos3 , maxPos3 ) ;

            Gizmos.DrawLine( maxPos , maxPos1 ) ; 
            Gizmos.DrawLine( maxPos1 , maxPos3 ) ; 
            Gizmos.DrawLine( maxPos3 , maxPos2 ) ; 
            Gizmos.DrawLine( maxPos2 , maxPos ) ;     

        }else if( CheckType == EChcekType.SPHERE ) {
            Gizmos.DrawWireSphere( transform.position , Raduis ) ;
        }else if( CheckType == EChcekType.CONE ) {
            // Tip at the transform, slant length Raduis; the four edge rays are forward turned by
            // ±Angle/2 about world up and world right.
            Vector3 dir = transform.forward ;

            Quaternion quat = Quaternion.AngleAxis( Angle / 2 , Vector3.up ) ;
            Quaternion quat1 = Quaternion.AngleAxis( -Angle / 2 , Vector3.up ) ;
            Quaternion quat2 = Quaternion.AngleAxis( Angle / 2 , Vector3.right  ) ;
            Quaternion quat3 = Quaternion.AngleAxis( -Angle / 2 , Vector3.right ) ;

            Vector3 dir1 = transform.position + quat * dir * Raduis ;
            Vector3 dir2 = transform.position + quat1 * dir * Raduis ;
            Vector3 dir3 = transform.position + quat2 * dir * Raduis ;
            Vector3 dir4 = transform.position + quat3 * dir * Raduis ;

            Gizmos.DrawLine( transform.position , dir1 ) ;
            Gizmos.DrawLine( transform.position , dir2 ) ;
            Gizmos.DrawLine( transform.position , dir3 ) ;
            Gizmos.DrawLine( transform.position , dir4 ) ;

            Vector3 last = dir1;
            Vector3 last1 = dir3;
            Vector3 lastPos = dir1 ;
            Vector3 currentPos ;

            // Segments per arc and around the rim; i runs 0..30 inclusive, so the last point lands
            // exactly on the end rotation.
            float val = 30.0f ;


            for( int i = 0 ; i <= (int)val ; i ++ ){
                Quaternion q = Quaternion.Slerp( quat , quat1 , i / val  );
                Vector3 dir5 = transform.position + q * dir * Raduis ;

                Gizmos.DrawLine( last , dir5 ) ;
                last = dir5 ;

                Quaternion q1 = Quaternion.Slerp( quat2 , quat3 , i / val  );
                Vector3 dir6 = transform.position + q1 * dir * Raduis ;

                Gizmos.DrawLine( last1 , dir6 ) ;
                last1 = dir6 ;

                // The rim circle lies Raduis·cos(Angle/2) ahead with radius Raduis·sin(Angle/2);
                // with Raduis 10 and Angle 60 that is 8.66 ahead and radius 5.
                Vector3 baseCenter= transform.position + dir * Raduis * Mathf.Cos( Angle / 2 * Mathf.Deg2Rad )  ;
                float ta =  Raduis * Mathf.Sin( Angle / 2 * Mathf.Deg2Rad ) ;
                Vector3 dirt = ( dir1 - baseCenter ).normalized ;
                // Turn the unit direction from the rim centre toward dir1 about forward by i/30 of
                // a full turn, scaled to the rim radius.
                dirt = Quaternion.AngleAxis( i / val * 360 , dir ) * dirt * ta ;

                currentPos = baseCenter + dirt ;
                Gizmos.DrawLine( lastPos , currentPos ) ;
                lastPos = currentPos ;
            }
        }
    }
}
