/*
 * Static helpers for GameObjects: getting or adding and removing components, placing and facing
 * transforms, snapping a position with a navmesh raycast, and classifying actor config IDs by
 * their hundred-thousands value.
 */
using UnityEngine ;
using System.Collections.Generic;

public class Utility_GameObject {

    public static float SampleDistance = Mathf.Infinity ;    
    /// <summary>
    /// Returns the T already on go if there is one, otherwise adds one; a null go gives null.
    /// </summary>
    public static T AddMonoBehaviour<T>( GameObject go ) where T : Component{
        if( go != null ) {
            T component = go.GetComponent<T>() ;
            if( component == null ){
                component = go.AddComponent<T>();
            }

            return component ;
        }

        return null ;
    }

    public static void RemoveBehaviour<T>( GameObject go ) where T : Component{
        if( go != null ) {
            // Searches go and its children and destroys only the first T found; Unity's Destroy
            // takes effect at the end of the frame.
            T component = go.GetComponentInChildren<T>() ;
            if( component != null ){
                GameObject.Destroy( component );
            }
        }
    }

    public static void SetObjectPosion( GameObject goRet , Vector3 Pos , Vector3 Towards , Vector3 Scale )
    {
        goRet.transform.position = Pos ;
        goRet.transform.eulerAngles = Towards ;
        // A zero Scale means keep the current scale.
        if( Scale !=  Vector3.zero ) goRet.transform.localScale = Scale ;        
    }

    /// <summary>
    /// Config IDs carry the actor type in the hundred-thousands place: 200123 / 100000 = 2 is an
    /// enemy, 9xxxxx is an NPC, and CreateHeroConfigID's 100000 counts as a hero.
    /// </summary>
    public const int ACTOR_TYPE_TO_ID = 100000 ;
    public static int CreateHeroConfigID(){
        return ACTOR_TYPE_TO_ID ;
    }
    public static bool IsHero( int nRoleConfigID ){
        return nRoleConfigID / ACTOR_TYPE_TO_ID == 1 ;
    }

    public static bool IsEnemy( int nRoleConfigID ){
        return nRoleConfigID / ACTOR_TYPE_TO_ID == 2 ;
    }

    public static bool IsNpc( int nRoleConfigID ){
        return nRoleConfigID / ACTOR_TYPE_TO_ID == 9 ;
    }

    public static void AdjustCharacterToLand( GameObject go ) {
        go.transform.position = AdjustPosition( go.transform.position ) ;
    }

    public static Vector3 AdjustPosition( Vector3 pos ){
        NavMeshHit hit ;
        // If the navmesh trace toward two units above is stopped, pos moves to where it stopped;
        // otherwise it comes back unchanged.
        if( NavMesh.Raycast( pos , pos + Vector3.up * 2 , out hit ,  ObjectLayer.PhysicsScene ) ) {
            pos = hit.position ; 
        }

        return pos ;
    }

    public static void LookAt(Transform transForm, Vector3 v)
    {
        if (transForm != null)
        {
            transForm.LookAt(v, Vector3.up);
        }
    }

    public static void LookAt(Transform transForm, Transform target)
    {
        if (transForm != null && target != null)
        {
            transForm.LookAt(target);
        }
    }

    public static Agent GetActor( GameObject go ){        
        return null ;
    }

    public static Agent GetEnemyActor( GameObject go , Agent self ){        
        List<Agent> actorLst = LevelActorMgr.Instance.GetActorList() ;

        for( int i = 0 ; i < actorLst.Count ; i ++ ){
        }

        return null ;
    }
}
