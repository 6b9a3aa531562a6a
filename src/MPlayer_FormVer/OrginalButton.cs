/*
 * Button subclass that swaps its foreground Image and BackgroundImage with the control's state. It
 * shows the Disabled images when Enabled turns false and the Pressed images on mouse down. It
 * shows the Normal images on mouse up or when the button is enabled again. Each swap happens only
 * if the matching image property is non-null, so an unset state keeps whatever image was last
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MPlayer_FormVer
{
public class OrginalButton : Button
{
    public Image NormalImage { get; set; }      // 通常時の前景画像
    public Image PressedImage { get; set; }     // ボタンが押されている前景画像
    public Image DisabledImage { get; set; }    // 使用不可時の前景画像
    public Image NormalBackGroundImage { get; set; }      // 通常時の背景画像
    public Image PressedBackGroundImage { get; set; }     // ボタンが押されている背景画像
    public Image DisabledBackGroundImage { get; set; }    // 使用不可時の背景画像

    /// <summary>
    /// Always reports the control as focused, whatever the actual input focus is.
    /// </summary>
    public override bool Focused{
        get{
            return true;
		}
	}

    /// <summary>
    /// Returning false keeps the focus rectangle from being drawn.
    /// </summary>
    protected override bool ShowFocusCues
    {
        get
        {
            return false;
        }
    }

    // 使用可否状態が変わったとき
    protected override void OnEnabledChanged(EventArgs e)
    {
        if (this.Enabled)
        {
            if (NormalBackGroundImage != null)
            {
                this.BackgroundImage = NormalBackGroundImage;
            }
            if (NormalImage != null)
            {
                this.Image = NormalImage;
            }
        }
        else
        {
            if (DisabledBackGroundImage != null)
            {
                 this.BackgroundImage = DisabledBackGroundImage;               
            }
            if (DisabledImage != null)
            {
                 this.Image = DisabledImage; 
            }
        }

        // The images are swapped before the base call, so EnabledChanged handlers already see the
        // new images.
        base.OnEnabledChanged(e);
    }

    // マウスのボタンが押されたとき
    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        if (PressedBackGroundImage != null)
        {
             this.BackgroundImage = PressedBackGroundImage;
        }

        if (PressedImage != null)
        {
            this.Image = PressedImage;
        }

        base.OnMouseDown(mevent);
    }

    // マウスのボタンが離されたとき
    protected override void OnMouseUp(MouseEventArgs mevent)
    {
       // Enabled is not checked here, so the Normal images come back on mouse up even if the
       // button was disabled in the meantime.
       if (NormalBackGroundImage != null)
       {
            this.BackgroundImage = NormalBackGroundImage;
       }
       if (NormalImage != null)
       {
           this.Image = NormalImage;
       }

        base.OnMouseUp(mevent);
    }
}
}
