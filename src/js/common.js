// Script functions that the pages' server code calls.
function SignOff() { window.top.location.href = '../Default.aspx'; }
function height() { }
function PageLoad() { }
