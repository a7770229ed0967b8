// The view's comment box: a counter of the characters left, and the "Add Comments..." placeholder.
function validateComments(textId, counterId, max) {
    var text = document.getElementById(textId);
    if (text.value.length > max)
        text.value = text.value.substring(0, max);
    document.getElementById(counterId).value = max - text.value.length;
}

function activateCommentBox(id) {
    var text = document.getElementById(id);
    if (text.value == 'Add Comments...')
        text.value = '';
}

function commentBox(id) {
    var text = document.getElementById(id);
    if (text.value == '')
        text.value = 'Add Comments...';
}
