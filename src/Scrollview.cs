/*
 * Wraps a ButtonManager in a GUI scroll view drawn over a background texture. Push adds a button
 * and rebuilds the scrollable content size, Pop asks the manager to remove the last index, and
 * Update draws it all each GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class Scrollview{
	
	public 	ButtonManager 	buttonManager;
	public 	Vector2 		scrollPos;
	public 	Rect 			drawRect;
	public 	Rect 			otherRect;
	public 	Texture2D 		background;
	
	public Scrollview(Rect r, Vector2 itemSize, Texture2D bg)
	{
		buttonManager = new ButtonManager(false, null, null);
		
		scrollPos.x = 0;
		scrollPos.y = 0;
		
		drawRect = r;
		
		background = bg;
	}
	
	
	public virtual void Push(MyButton b)
	{
		buttonManager.Add(b);
		
		otherRect.x = 0;
		otherRect.y = 0;
		otherRect.width = 0;
		otherRect.height = 0;
		
		// Content width is the sum of all button widths and height the tallest one: buttons 100x40
		// and 80x60 give 180x60.
		for(int i = 0; i < buttonManager.Buttons.Length; i++)
		{
			otherRect.width = otherRect.width + buttonManager.Buttons[i].loc.width;
			
			if(buttonManager.Buttons[i].loc.height > otherRect.height)
				otherRect.height = buttonManager.Buttons[i].loc.height;
		}
	}
	
	public virtual void Pop()
	{
		buttonManager.Remove(buttonManager.Buttons.Length - 1);
	}
	
	public virtual void Update()
	{
		GUI.DrawTexture(drawRect, background);
		
		// The returned offset must be stored back, or scrolling resets every pass.
		scrollPos = GUI.BeginScrollView(drawRect, scrollPos, otherRect);
		
		buttonManager.Draw();
		
		GUI.EndScrollView();
	}
}
