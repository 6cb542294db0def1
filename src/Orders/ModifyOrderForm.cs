// The order form the Orders panel opens for "Open Market": the same fields as OrderTicketForm.
public class ModifyOrderForm : OrderTicketForm
{
    public ModifyOrderForm()
    {
        this.Text = "Modify order";
    }
}
