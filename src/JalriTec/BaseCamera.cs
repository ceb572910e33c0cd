using UnityEngine;


namespace JalriTec
{
	public abstract class BaseCamera : MonoBehaviour
	{
		#region Private Variables
		//Our camera instance.
		private Camera m_CameraComponent = null;
		#endregion Private Variables
		
		#region public Variables
		/// <summary>
		/// This tooltip attaches to Target below; region directives do not separate an attribute
		/// from its field.
		/// </summary>
		[Tooltip("Target that camera will look at")]
		
		#endregion public Variables

		public UnityEngine.Transform Target = null;
		
		/// <summary>
		/// Null until initialize runs, since nothing else assigns the backing field.
		/// </summary>
		public Camera cameraComponent
		{
			get { return m_CameraComponent; }
		}
		
		// Virtual since you might want to override these.
		public virtual void initialize()
		{
			//This should already have camera attached to it
			m_CameraComponent = GetComponent<Camera> ();
		}
		
		public abstract bool additiveRotation { get; set; }
		
		public abstract void switchTargets(UnityEngine.Transform newTarget, float speed = 1.0F);
	}
}
