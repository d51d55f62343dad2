function showMessage(text) { alert(text); }
