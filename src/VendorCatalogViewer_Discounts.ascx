<%@ Control Language="C#" %>
No discounts are recorded for this vendor part.
