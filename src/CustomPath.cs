using UnityEngine;

public class CustomPath {
   
	private Transform[] m_path;
	private float m_percent;
	private float m_pathArcLength;
	private float m_lerp;
	private bool PathLookAt;
	
	public CustomPath (Transform Root)
	{
		m_path=new Transform[Root.childCount];
		int j=0;
		// Initialize path with transform points
		foreach (Transform g in Root){
				m_path[j]=g;
				j++;
		}
		
		// Initialize variables
		m_pathArcLength= iTween.PathLength(m_path);
		m_percent=0;
		m_lerp=0;
	}
	
	/// <summary>
	/// Moves the object along the path at this speed, measured by time spent; returns false once
	/// the end is reached.
	/// </summary>
	public bool PathUpdate(Transform objOnPath, float speed){
		// With a path of 100 and speed 20 the whole path takes 5 s.
		float MovTimeToPath=m_pathArcLength/speed;
	            
		///update the value of lerp var
		m_lerp+=Time.deltaTime;
		
		/// value bewteen 0 and 1 that shows the percentage of object on the path
		m_percent=Mathf.InverseLerp(0,MovTimeToPath,m_lerp);
		
		//Update the position of objOnPath
		iTween.PutOnPath(objOnPath,m_path,m_percent);
		
		if (PathLookAt){
			// Aims slightly ahead on the path for the heading.
			Vector3 pathPoint=iTween.PointOnPath(m_path,m_percent+0.01f);
			objOnPath.forward=Vector3.Lerp(objOnPath.forward,(pathPoint-objOnPath.position).normalized,0.1f);
		}
		return m_percent < 1;
	}	
	
	public void SetLookAtPath(){
		PathLookAt=true;
	}
}
