/*
 * Keeps a static list of enabled triggers. When the player's root enters the collider, it opens
 * the cinema message loaded from Resources unless one already exists, at most once per limitTime
 * seconds, and viewing that message fires OnShowCinima.
 */
using UnityEngine;
using System.Collections.Generic;

public class CinimaTrigger : MonoBehaviour {

	public static List<CinimaTrigger> listCinimas = new List<CinimaTrigger>();
	private const string goNameMessage = "UICinimaMessage";

	public UnityEngine.Events.UnityEvent OnShowCinima;


	private float lastTime=0;
	private UICinimaMessage m_UICinimaMessage;


	public float limitTime=30;

	void OnEnable()
	{
		listCinimas.Add(this);
	}


	void OnDisable()
	{
		listCinimas.Remove(this);
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.transform.root == CharParameters.inst.transform)
		{
			// A lastTime of 0 means never shown. For example, with limitTime 30 and a showing at
			// 10, the next is allowed at 40.
			if(((Time.time - lastTime) >= limitTime || lastTime == 0 ))
			{
				lastTime = Time.time;
				m_UICinimaMessage = FindObjectOfType<UICinimaMessage>();
				if (!m_UICinimaMessage)
				{
					m_UICinimaMessage = Instantiate(Resources.Load<UICinimaMessage>(goNameMessage));
					m_UICinimaMessage.gameObject.SetActive(true);
					m_UICinimaMessage.OnViewCinima.AddListener(OnShowCinimaFromMessage);

				}
			}
		}
	}
	private void OnShowCinimaFromMessage()
	{
		OnShowCinima.Invoke();
	}
}
