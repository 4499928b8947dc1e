/*
 * Shows texture 0 of the banner set in a store scroll row.
 */
using UnityEngine;

public class StoreBannerItem : DynamicScrollItem {
    public UITexture _Texture;

    public override void SetScreen() {
        _Texture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("banner", 0);
    }
}
