/*
 * Runs a popup for selling an owned resource for another resource. Show records the item type and
 * index, then SetScreen fills the labels and sprites and starts the quantity at 1. The minus,
 * plus, max buttons and typed input all go through SetQuantity, which keeps _Quantity, the shown
 * total and the input text in step. Click_Sell spends the chosen quantity, credits the resource
 * named by the sell table, refreshes the inventory and closes.
 */
using UnityEngine;

public class SellMgr : NormalPopup<SellMgr> {
    public UILabel[] _Label;
    public UISprite[] _Sprite;
    public UIInput _Input;

    private int _ItemType;
    private int _ItemIDX;
    private int _Quantity;

    public void Show(int _Type, int _IDX) {
        Open();

        // Both fields must be set before SetScreen, which reads them to pick sprites, names and
        // prices.
        _ItemType = _Type;
        _ItemIDX = _IDX;

        SetScreen();
    }
    private void SetScreen() {
        switch (_ItemType) {
            case 1: _Sprite[0].spriteName = "Item_piece" ; break;
            default: _Sprite[0].spriteName = "Empty" ; break;
        }
        // This icon shows the resource received, taken from the table's sell index, while
        // _Sprite[2] shows the item being sold.
        _Sprite[1].spriteName = string.Format("Item{0}", SingleTon<TableMgr>.Instance.GetItemSellIDX(_ItemIDX));

        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 566);
        _Label[1].text = SingleTon<TableMgr>.Instance.GetItemName(_Label[1], _ItemIDX);

        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], 566);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3],  3);

        // The owned count is read once here and is not redrawn when the quantity changes.
        _Label[4].text = string.Format("[FFC832]{0} [FFFFFF]{1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], 8), SingleTon<PlayerMgr>.Instance.GetResource(_ItemIDX));
        _Label[6].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[6], 8);

        _Sprite[2].spriteName = "Item" + _ItemIDX;

        SetQuantity(1);
    }
    private void SetQuantity(int _Num) {
        _Quantity = _Num;
        // The total is quantity times unit sell price; for example 3 units at 20 each shows 60.
        // Rewriting the input text replaces whatever was typed with the stored value.
        _Label[5].text = string.Format("[FFC832]{0}     {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[5], 561), _Quantity * SingleTon<TableMgr>.Instance.GetItemSellPrice(_ItemIDX));
        _Input.value = string.Format("{0}", _Quantity);
    }

    /********** Button **********/

    public void Click_Minus() { if (_Quantity > 1) { SetQuantity(_Quantity - 1); } }
    /// <summary>
    /// Minus stops at 1 and Plus stops at the owned count, so stepping keeps the quantity within
    /// that range.
    /// </summary>
    public void Click_Plus() { if (_Quantity < SingleTon<PlayerMgr>.Instance.GetResource(_ItemIDX)) { SetQuantity(_Quantity + 1); } }
    /// <summary>
    /// Max uses the owned count truncated to int.
    /// </summary>
    public void Click_Max() { SetQuantity((int)SingleTon<PlayerMgr>.Instance.GetResource(_ItemIDX)); }

    public void Click_Sell() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();

        // If UseResource returns false nothing is credited and the popup stays open.
        if (SingleTon<PlayerMgr>.Instance.UseResource(_ItemIDX, _Quantity)) {
            int _GetItemIDX = SingleTon<TableMgr>.Instance.GetItemSellIDX(_ItemIDX);
            int _GetItemPrice = SingleTon<TableMgr>.Instance.GetItemSellPrice(_ItemIDX);

            SingleTon<PlayerMgr>.Instance.AddResource(_GetItemIDX, _Quantity * _GetItemPrice);

            // Clearing the selection and redrawing the inventory makes it show the reduced count.
            SingleTon<InventoryMgr>.Instance.SelectItem(-1);
            SingleTon<InventoryMgr>.Instance.SetScreen();

            // The dialog is given the received resource index and the total credited.
            SingleTon<OneButtonMgr>.Instance.Show(null, (int)E_OneButtonType.OneButton, 772, 1644 , 0 , _GetItemIDX , _Quantity * _GetItemPrice );
            Close();
        }
    }

    public void Click_Close() {
        SingleTon<SystemMgr>.Instance._FX[ 0].Play();
        Close();
    }

    public void Input_Submit() {
        // Text that is empty or not a number keeps the quantity; a number is clamped to between 1
        // and the owned count.
        int _Value;
        int _Quantity = int.TryParse(_Input.value, out _Value) ? Mathf.Clamp(_Value, 1, (int)SingleTon<PlayerMgr>.Instance.GetResource(_ItemIDX)) : this._Quantity;
        SetQuantity(_Quantity);
    }
}
