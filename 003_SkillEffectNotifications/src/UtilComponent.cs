/*
 * Indexes inspector-assigned lists of objects and NGUI widgets by object name, so other code can
 * look them up by string. InitComponent must run before the getters, which return null until then
 * and for any unknown name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilComponent : MonoBehaviour {

	[SerializeField]
	private List<GameObject> gameObjects;
	[SerializeField]
	private List<UISprite> sprites;
	[SerializeField]
	private List<UILabel> labels;
	[SerializeField]
	private List<UIButton> buttons;
	[SerializeField]
	private List<UIGrid> grids;
	[SerializeField]
	private List<UISlider> sliders;
	
	/// <summary>
	/// Filled only by InitComponent; the keys are object names at the time of that call, so
	/// renaming an object later does not update its key.
	/// </summary>
	private Dictionary<string, GameObject> dicGameObject = new Dictionary<string, GameObject>();
	private Dictionary<string, UISprite> dicSprite = new Dictionary<string, UISprite>();
	private Dictionary<string, UILabel> dicLabel = new Dictionary<string, UILabel>();
	private Dictionary<string, UIButton> dicButton = new Dictionary<string, UIButton>();
	private Dictionary<string, UIGrid> dicGrid = new Dictionary<string, UIGrid>();
	private Dictionary<string, UISlider> dicSlider = new Dictionary<string, UISlider>();
	
	/// <summary>
	/// Each list is indexed separately, so the same name may appear once per kind. A repeated name
	/// within one list keeps the first entry, logs a warning and skips the rest. The dictionaries
	/// are never cleared, so a second call logs every entry as a duplicate and adds nothing.
	/// </summary>
	public void InitComponent()
	{
		foreach(GameObject go in gameObjects)
		{
			if(dicGameObject.ContainsKey(go.name))
			{
				Debug.LogWarning(string.Format("같은 이름의 게임오브젝트가 존재합니다. : {0}", go.name));
				continue;
			}
			
			dicGameObject.Add(go.name, go);
		}
		foreach(UISprite spr in sprites)
		{
			if(dicSprite.ContainsKey(spr.name))
			{
				Debug.LogWarning(string.Format("같은 이름의 스프라이트가 존재합니다. : {0}", spr.name));
				continue;
			}
			
			dicSprite.Add(spr.name, spr);
		}
		foreach(UILabel lbl in labels)
		{
			if(dicLabel.ContainsKey(lbl.name))
			{
				Debug.LogWarning(string.Format("같은 이름의 리벨이 존재합니다. : {0}", lbl.name));
				continue;
			}
			
			dicLabel.Add(lbl.name, lbl);
		}
		foreach(UIButton btn in buttons)
		{
			if(dicButton.ContainsKey(btn.name))
			{
				Debug.LogWarning(string.Format("같은 이름의 버튼이 존재합니다. : {0}", btn.name));
				continue;
			}
			
			dicButton.Add(btn.name, btn);
		}
		foreach(UIGrid grid in grids)
		{
			if(dicGrid.ContainsKey(grid.name))
			{
				Debug.LogWarning(string.Format("같은 이름의 그리드가 존재합니다. : {0}", grid.name));
				continue;
			}
			
			dicGrid.Add(grid.name, grid);
		}
		foreach(UISlider slider in sliders)
		{
			if(dicSlider.ContainsKey(slider.name))
			{
				Debug.LogWarning(string.Format("같은 이름의 슬라이더가 존재합니다. : {0}", slider.name));
				continue;
			}
			
			dicSlider.Add(slider.name, slider);
		}
	}
	
	public GameObject GetGameObject(string _name)
	{
		// ContainsKey guards the indexer, which would throw on a missing key, so a null result
		// means the name was not registered.
		if(!dicGameObject.ContainsKey(_name))
			return null;
		
		return dicGameObject[_name];
	}
	
	public UISprite GetSprite(string _name)
	{
		if(!dicSprite.ContainsKey(_name))
			return null;
		
		return dicSprite[_name];
	}
	
	public UILabel GetLabel(string _name)
	{
		if(!dicLabel.ContainsKey(_name))
			return null;
		
		return dicLabel[_name];
	}
	
	public UIButton GetButton(string _name)
	{
		if(!dicButton.ContainsKey(_name))
			return null;
		
		return dicButton[_name];
	}
	
	public UIGrid GetGrid(string _name)
	{
		if(!dicGrid.ContainsKey(_name))
			return null;
		
		return dicGrid[_name];
	}
	
	public UISlider GetSlider(string _name)
	{
		if(!dicSlider.ContainsKey(_name))
			return null;
		
		return dicSlider[_name];
	}
}
